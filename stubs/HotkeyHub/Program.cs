// Console front of the hotkey hub stand-in (see HubServer.cs): mono HotkeyHub.exe PORT,
// then type "press N" to send the pressed notice for function N.
using System;

namespace HotkeyHub
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length != 1 || !int.TryParse(args[0], out port))
            {
                Console.WriteLine("usage: mono HotkeyHub.exe PORT");
                return 1;
            }
            HubServer hub = new HubServer();
            hub.OnMessage += text => Console.WriteLine("received: " + text);
            hub.Start(port);
            Console.WriteLine("hotkey hub listening on 127.0.0.1:" + port + "; type \"press N\", or \"quit\"");
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                int functionId;
                if (words.Length == 2 && words[0] == "press" && int.TryParse(words[1], out functionId))
                {
                    Console.WriteLine("pressed " + functionId + ": sent to " + hub.Press(functionId) + " client(s)");
                }
            }
            hub.Stop();
            return 0;
        }
    }
}
