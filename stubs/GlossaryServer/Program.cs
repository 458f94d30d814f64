// Runs the stand-in glossary service on the address given as the first argument until it is stopped.
using Stubs;

if (args.Length != 1)
{
    Console.Error.WriteLine("usage: dotnet run --project stubs/GlossaryServer -- http://127.0.0.1:5080/");
    return 2;
}

using GlossaryServer server = new(args[0]);
Console.WriteLine($"Stand-in glossary service listening on {args[0]}");
await Task.Delay(Timeout.Infinite);
return 0;
