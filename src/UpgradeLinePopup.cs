/*
 * Shows a production line's level, upgrade cost, profit, speed and capacity gain, and upgrades the
 * line when its button is clicked. The button is registered on the line's upgrade graph, so its
 * available, locked and hidden states follow the graph.
 */
using Game.Helpers;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Game {
    public class UpgradeLinePopup : MonoBehaviour {

        [SerializeField]
        private UIUpgradePopupButton m_upgradeButton;

        [SerializeField]
        private ProductionLine productionLine;

        [SerializeField]
        private Text m_headerText;
        [SerializeField]
        private Text m_profitText;
        [SerializeField]
        private Text m_profitAddValueText;
        [SerializeField]
        private Text m_speedText;
        [SerializeField]
        private Text m_speedAddValueText;
        [SerializeField]
        private Text m_capacityText;
        [SerializeField]
        private Text m_capacityAddValueText;


        public void Start() {
            // Passing true pushes the graph's current states to the button right away instead of
            // waiting for the next change.
            productionLine.upgradeGraph.AddListener(m_upgradeButton, true);
            m_upgradeButton.onClick += Upgrade;
        }

        private void OnEnable() {
            UpdateValues();
        }

        private void OnDestroy() {
            m_upgradeButton.onClick -= Upgrade;
        }

        /// <summary>
        /// An upgrade changes the level, cost and values, so the texts are rebuilt right after it.
        /// </summary>
        public void Upgrade() {
            productionLine.Upgrade();
            UpdateValues();
        }

        public void UpdateValues() {

            string profit = MathHelper.ConvertToEngineeringNotation(productionLine.profit);
            // Capacity gain is formatted once, with an extra argument of 3, and reused for both
            // add-value labels.
            string capacityAdd = MathHelper.ConvertToEngineeringNotation(productionLine.capacityGain, 3);

            m_headerText.text = $"Production line - Level {productionLine.level.ToString("n0", ApplicationManager.currentCulture.NumberFormat)}";
            m_upgradeButton.text = $"${MathHelper.ConvertToEngineeringNotation(productionLine.upgradeCost)}";
            m_profitText.text = $"${profit}";
            m_profitAddValueText.text = $"+${capacityAdd}";
            // Speed is shown as a percentage, so a speed of 1.5 displays 150%.
            m_speedText.text = $"{productionLine.speed * 100}%";
            m_capacityText.text = profit;
            m_capacityAddValueText.text = string.Format("+{0}", capacityAdd);

        }
    }
}
