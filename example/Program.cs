// Starts the game in the host and plays the commands read from standard input, one a line:
// show, click NAME, call TYPE.METHOD [ARGS...], wait SECONDS.
using System;
using System.IO;

var host = new Host(Path.Combine(Environment.CurrentDirectory, "playerprefs.json"));
host.Start();
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.Write(host.Execute(line));
}
