// Stand-in for the VoxelBusters native alert dialogs: a dialog is printed and stays open until the
// host or a test answers it with one of its button labels.
using System;

namespace VoxelBusters.NativePlugins.UI
{
    public class AlertDialog
    {
        public string Title;
        public string Message;
        public string[] Buttons;
        public Action<string> OnCompletion;
    }

    public class NativeUI
    {
        // The dialog waiting for an answer; a newer dialog replaces it.
        public AlertDialog OpenDialog { get; private set; }

        public void ShowAlertDialogWithMultipleButtons(string title, string message, string[] buttons, Action<string> onCompletion)
        {
            OpenDialog = new AlertDialog { Title = title, Message = message, Buttons = buttons, OnCompletion = onCompletion };
            Console.WriteLine("[Dialog] " + title + ": " + message + " [" + string.Join(" | ", buttons) + "]");
        }

        public void ShowAlertDialogWithSingleButton(string title, string message, string button, Action<string> onCompletion)
        {
            ShowAlertDialogWithMultipleButtons(title, message, new string[] { button }, onCompletion);
        }

        public void SetPopoverPointAtLastTouchPosition()
        {
        }

        // Presses the open dialog's button with this label; false when no dialog or no such button.
        public bool Answer(string label)
        {
            AlertDialog dialog = OpenDialog;
            if (dialog == null || Array.IndexOf(dialog.Buttons, label) < 0)
            {
                return false;
            }
            OpenDialog = null;
            if (dialog.OnCompletion != null)
            {
                dialog.OnCompletion(label);
            }
            return true;
        }
    }
}
