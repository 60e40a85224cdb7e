// The start: builds the main scene, then plays one command a line from standard input.
using System;

MainSceneLoader.Build();
string line;
while ((line = Console.ReadLine()) != null)
{
  var output = MainSceneLoader.Execute(line);
  if (output.Length > 0)
    Console.WriteLine(output);
}
