// Stand-in for the Facebook SDK's example scaffolding (Facebook.Unity.Example) that the vendored sample menus derive from:
// a menu draws itself from OnGUI, which the engine stand-in's frame loop sends each frame; a button answers true once for
// each press of its label (ConsoleBase.Press, the host's input); LogView keeps its lines and writes each to the log.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity.Example
{
    public class ConsoleBase : MonoBehaviour
    {
        private static readonly List<string> pressed = new List<string>();

        public string Status { get; protected set; }

        /// <summary>The host's input: presses the button with this label once; the next menu that draws it sees the press.</summary>
        public static void Press(string label)
        {
            pressed.Add(label);
        }

        protected bool Button(string label)
        {
            return pressed.Remove(label);
        }
    }

    public abstract class MenuBase : ConsoleBase
    {
        protected abstract void GetGui();

        private void OnGUI()
        {
            GetGui();
        }

        protected void HandleResult(IResult result)
        {
            Status = result == null ? "Null Response" : result.Error != null ? "Error" : result.Cancelled ? "Cancelled" : "Success";
            LogView.AddLog(result == null ? Status : Status + " Response: " + (result.Error ?? result.RawResult));
        }
    }

    public class LogView : ConsoleBase
    {
        private static readonly List<string> lines = new List<string>();

        /// <summary>Every line added so far, oldest first.</summary>
        public static IReadOnlyList<string> Lines => lines;

        public static void AddLog(string log)
        {
            lines.Add(log);
            Debug.Log(log);
        }
    }
}
