using UnityEngine;
using UnityEngine.UI;
using System.Numerics;


namespace Game {
    /// <summary>
    /// Upgrade element, manage the graph node.
    /// </summary>
    public class UpgradeGraph {

        /// <summary>
        /// State of the production line.
        /// </summary>
        private bool m_isAvailable;
        /// <summary>
        /// State of the production line.
        /// </summary>
        private bool m_isHidden;
        /// <summary>
        /// State of the production line.
        /// </summary>
        private bool m_isLock;

        /// <summary>
        /// Event trigger when the production line is available.
        /// </summary>
        public event UpgradeStateDelegate onAvailable;
        /// <summary>
        /// Event trigger when the production line is unavailable.
        /// </summary>
        public event UpgradeStateDelegate onUnvailable;

        /// <summary>
        /// Event trigger when the production line is hidden.
        /// </summary>
        public event UpgradeStateDelegate onHidden;
        /// <summary>
        /// Event trigger when the production line is visible.
        /// </summary>
        public event UpgradeStateDelegate onVisible;

        /// <summary>
        /// Event trigger when the production line is locked.
        /// </summary>
        public event UpgradeStateDelegate onLocked;
        /// <summary>
        /// Event trigger when the production line is unlocked.
        /// </summary>
        public event UpgradeStateDelegate onUnlocked;
        
        #region Properties
        /// <summary>
        /// Every assignment raises an event, even when the value is unchanged. Setting the same
        /// value again re-notifies all listeners.
        /// </summary>
        public bool isAvailable {
            get {
                return m_isAvailable;
            }
            set {

                m_isAvailable = value;

                // At most one event of the pair is raised per assignment, chosen by the new value.
                if (m_isAvailable && onAvailable != null)
                    onAvailable();
                else if (onUnvailable != null)
                    onUnvailable();
            }
        }

        /// <summary>
        /// Follows the same raise-on-every-set rule as isAvailable.
        /// </summary>
        public bool isHidden {
            get {
                return m_isHidden;
            }
            set {

                m_isHidden = value;

                if (m_isHidden && onHidden != null)
                    onHidden();
                else if (onVisible != null)
                    onVisible();
            }
        }

        /// <summary>
        /// Follows the same raise-on-every-set rule as isAvailable.
        /// </summary>
        public bool isLock {
            get {
                return m_isLock;
            }
            set {

                m_isLock = value;

                if (m_isLock && onLocked != null)
                    onLocked();
                else if (onUnlocked != null)
                    onUnlocked();
            }
        }

        #endregion

        /// <summary>
        /// Replays the three stored flags in the order available, hidden, lock. They go to every
        /// subscriber, not only the newest one. Only the flags are kept, so this re-raises events
        /// rather than comparing with earlier states.
        /// </summary>
        public void UpdateStates() {
            if (m_isAvailable && onAvailable != null)
                onAvailable();
            else if (onUnvailable != null)
                onUnvailable();

            if (m_isHidden && onHidden != null)
                onHidden();
            else if (onVisible != null)
                onVisible();

            if (m_isLock && onLocked != null)
                onLocked();
            else if (onUnlocked != null)
                onUnlocked();
        }

        /// <summary>
        /// Add a listener to the production line state.
        /// </summary>
        /// <param name="listener">Listener to add.</param>
        public void AddListener(MonoBehaviour listener, bool triggerUpdate = false) {

            // Adding listener to events
            AddAvailableStateListener(listener.GetComponent<IUpgradeAvailableState>());
            // A listener may implement any subset of the three interfaces. GetComponent returns
            // null for an interface the listener lacks, and that kind of event is then skipped.
            AddLockStateListener(listener.GetComponent<IUpgradeLockState>());
            AddHiddentStateListener(listener.GetComponent<IUpgradeHiddenState>());

            // in asked we update the states with the current one
            if (triggerUpdate)
                UpdateStates();
        }

        /// <summary>
        /// Remove a listener to the production line state.
        /// </summary>
        /// <param name="listener">Listener to remove.</param>
        public void RemoveListener(MonoBehaviour listener) {
            // Pass the same MonoBehaviour that was added. Delegate removal matches both the method
            // and the target.
            RemoveAvailableStateListener(listener.GetComponent<IUpgradeAvailableState>());
            RemoveLockStateListener(listener.GetComponent<IUpgradeLockState>());
            RemoveHiddentStateListener(listener.GetComponent<IUpgradeHiddenState>());
        }


        #region PrivateMethod

        /// <summary>
        /// Add a listener to the the state of available.
        /// </summary>
        /// <param name="state">The state to register.</param>
        private void AddAvailableStateListener(IUpgradeAvailableState state) {
            // Null when the listener's GameObject has no component with this interface.
            if (state == null)
                return;

            // Both handlers of the pair are added together, so the listener hears the state
            // whichever way it changes.
            onAvailable += state.UpgradeAvailable;
            onUnvailable += state.UpgradeUnavailable;
        }

        /// <summary>
        /// Add a listener to the the state of locked.
        /// </summary>
        /// <param name="state">The state to register.</param>
        private void AddLockStateListener(IUpgradeLockState state) {
            if (state == null)
                return;

            onLocked += state.UpgradeLocked;
            onUnlocked += state.UpgradeUnlocked;
        }

        /// <summary>
        /// Add a listener to the the state of hidden.
        /// </summary>
        /// <param name="state">The state to register.</param>
        private void AddHiddentStateListener(IUpgradeHiddenState state) {
            if (state == null)
                return;

            onHidden += state.UpgradeHidden;
            onVisible += state.UpgradeVisible;
        }

        /// <summary>
        /// Remove a listener to the the state of available.
        /// </summary>
        /// <param name="state">The state to remove.</param>
        private void RemoveAvailableStateListener(IUpgradeAvailableState state) {
            if (state == null)
                return;

            // Removing a handler that was never added leaves the event unchanged, so calling
            // RemoveListener twice has no further effect.
            onAvailable -= state.UpgradeAvailable;
            onUnvailable -= state.UpgradeUnavailable;
        }

        /// <summary>
        /// Remove a listener to the the state of locked.
        /// </summary>
        /// <param name="state">The state to remove.</param>
        private void RemoveLockStateListener(IUpgradeLockState state) {
            if (state == null)
                return;

            onLocked -= state.UpgradeLocked;
            onUnlocked -= state.UpgradeUnlocked;
        }

        /// <summary>
        /// Remove a listener to the the state of hidden.
        /// </summary>
        /// <param name="state">The state to remove.</param>
        private void RemoveHiddentStateListener(IUpgradeHiddenState state) {
            if (state == null)
                return;

            onHidden -= state.UpgradeHidden;
            onVisible -= state.UpgradeVisible;
        }

        #endregion

    }
}
