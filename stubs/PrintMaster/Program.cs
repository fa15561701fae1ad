/*
 * STAND-IN for the PrintMaster server, which cannot be had here. It listens on loopback, port 8080
 * unless a second argument names another, and answers the call that HelperMethods.ClearDevices
 * makes: GET /printmaster/xml/clearDevices.jsp?NODE_ID=<id>.
 *
 * It holds the devices registered to each node, read from the file that its first argument names,
 * one line per node: <node id>=<device>,<device>,... Clearing a known node empties its device
 * list, prints what was cleared and answers with a text holding "success"; any other request is
 * answered with a text without it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace PrintMaster
{
    class Program
    {
        static void Main(string[] args)
        {
            Dictionary<string, List<string>> nodes = File.ReadAllLines(args[0])
                .Select(line => line.Split(new[] { '=' }, 2))
                .Where(parts => parts.Length == 2)
                .ToDictionary(parts => parts[0].Trim(), parts => parts[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(d => d.Trim()).ToList());
            string port = args.Length > 1 ? args[1] : "8080";

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/printmaster/xml/");
            listener.Start();
            Console.WriteLine("PrintMaster stand-in listening on port {0}", port);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string node = context.Request.QueryString["NODE_ID"];
                string answer;
                if (context.Request.Url.AbsolutePath == "/printmaster/xml/clearDevices.jsp" && node != null && nodes.TryGetValue(node, out List<string> devices))
                {
                    Console.WriteLine("Cleared node {0}: {1}", node, string.Join(", ", devices));
                    answer = string.Format("<clearDevices node=\"{0}\" cleared=\"{1}\">success</clearDevices>", node, devices.Count);
                    devices.Clear();
                }
                else
                {
                    answer = string.Format("<clearDevices node=\"{0}\">unknown node</clearDevices>", node);
                }
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
