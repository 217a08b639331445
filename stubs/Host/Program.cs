// The host stand-in's start: the app starts as Android would start it, then each line of input
// is one command (see Host.cs and the README).
var host = new StandIn.Host();
host.Start();
string line;
while (!host.Closed && (line = Console.ReadLine()) != null && line.Trim() != "quit")
    host.Run(line);
