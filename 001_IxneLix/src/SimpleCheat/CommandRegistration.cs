/*
 * Pairs a command name and help text with a serializable event that takes the string arguments;
 * CheatCommand exists as a concrete subclass because Unity serializes only non-generic UnityEvent
 * types.
 */
using UnityEngine.Events;

namespace SimpleCheat
{
    [System.Serializable]
    public class CommandRegistration
    {
        //Command key - Should be unique
        public string name;

        public string command;
        public string help;
        public CheatCommand cheatEvent;

        public CommandRegistration(string command, CheatCommand handler, string help)
        {
            this.command = command;
            this.cheatEvent = handler;
            this.help = help;
        }

        public void Execute(string[] parameter)
        {
            // RunCommand checks cheatEvent for null before calling this.
            cheatEvent.Invoke(parameter);
        }
    }

    [System.Serializable]
    public class CheatCommand : UnityEvent<string[]>
    {
    }
}
