// Stand-in for the Facebook SDK's example scaffolding (Facebook.Unity.Example) that the vendored sample menus derive from: no GUI is drawn, so no button is ever pressed.
using UnityEngine;

namespace Facebook.Unity.Example
{
    public class ConsoleBase : MonoBehaviour
    {
        protected string Status { get; set; }

        protected bool Button(string label)
        {
            return false;
        }
    }

    public abstract class MenuBase : ConsoleBase
    {
        protected abstract void GetGui();

        protected void HandleResult(IResult result)
        {
            Status = result == null ? "Null Response" : result.Error != null ? "Error" : result.Cancelled ? "Cancelled" : "Success";
            LogView.AddLog(Status);
        }
    }

    public class LogView : ConsoleBase
    {
        public static void AddLog(string log)
        {
            Debug.Log(log);
        }
    }
}
