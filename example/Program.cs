// The example's entry: the host's part on standard input and output (see Host.cs).
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var host = new Host(Console.Out);
			host.Start(args.Length > 0 ? args[0] : "Start");
			// Lines are read on their own thread, so frames keep running while no line comes.
			var lines = new BlockingCollection<string>();
			new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null)
					lines.Add(line);
				lines.CompleteAdding();
			}) { IsBackground = true }.Start();
			while (!lines.IsCompleted)
			{
				string line;
				if (lines.TryTake(out line))
				{
					Console.WriteLine("> " + line);
					if (!host.Execute(line))
						break;
				}
				else
				{
					host.Frames(1);
				}
			}
			return 0;
		}
	}
}
