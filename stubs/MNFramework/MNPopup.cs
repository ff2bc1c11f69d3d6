// Stand-in for the native dialog MNPopup (global namespace, as its callers use it): there is no
// native dialog here, so Show writes the title, message and actions to the log and keeps the popup
// open in Current until one of its actions is pressed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MNPopup
{
    private readonly List<KeyValuePair<string, Action>> actions = new List<KeyValuePair<string, Action>>();

    /// <summary>
    /// The popup on screen, or null.
    /// </summary>
    public static MNPopup Current { get; private set; }

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void CloseOnNewStart()
    {
        EngineLoop.WorldStarted += () => Current = null;
    }

    public string Title { get; private set; }
    public string Message { get; private set; }

    public IList<string> ActionLabels
    {
        get { return actions.ConvertAll(a => a.Key); }
    }

    public MNPopup(string title, string message)
    {
        Title = title;
        Message = message;
    }

    public void AddAction(string label, Action action)
    {
        actions.Add(new KeyValuePair<string, Action>(label, action));
    }

    public void Show()
    {
        Current = this;
        Debug.Log("MNPopup: " + Title + " - " + Message + " [" + string.Join(", ", ActionLabels) + "]");
    }

    /// <summary>
    /// Presses the action with that label: the popup closes, then the action runs. False when
    /// there is no such action.
    /// </summary>
    public bool Press(string label)
    {
        int index = actions.FindIndex(a => a.Key == label);
        if (index < 0)
        {
            return false;
        }

        if (Current == this)
        {
            Current = null;
        }

        Action action = actions[index].Value;
        if (action != null)
        {
            action();
        }

        return true;
    }
}
