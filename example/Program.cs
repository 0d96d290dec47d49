// The host's part: starts the game on the boot scene "Start" and plays the commands read from
// standard input, one a line, until the input ends or the game quits.
using System;

Host.Boot();
string line;
while ((line = Console.ReadLine()) != null && Host.Run(line))
{
}
