// Stands in for Unity's console: every stand-in prints its lines here, to Console.Out and to listeners.
using System;

namespace UnityEngine.StandIn
{
    public static class Output
    {
        static readonly object gate = new object();

        public static event Action<string> Printed;

        public static void Print(string line)
        {
            lock (gate)
            {
                Console.Out.WriteLine(line);
                Printed?.Invoke(line);
            }
        }
    }
}
