// Stand-in for Microsoft.Office.Core's command bars: each bar, named or numbered, keeps whether it
// is enabled.
using System.Collections;

namespace Microsoft.Office.Core
{
    public class CommandBars
    {
        private readonly Hashtable bars = new Hashtable();

        public CommandBar this[object Index]
        {
            get
            {
                if (!bars.ContainsKey(Index))
                    bars[Index] = new CommandBar();
                return (CommandBar)bars[Index];
            }
        }
    }

    public class CommandBar
    {
        public bool Enabled { get; set; } = true;
    }
}
