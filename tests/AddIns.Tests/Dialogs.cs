using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace AddIns.Tests
{
    // Answers the modal dialogs (message boxes, input boxes, forms) that a job opens, as a user would:
    // a timer on the UI thread finds each new modal form and hands it to the answer.
    public static class Dialogs
    {
        public static readonly List<string> Seen = new List<string>();

        public static void Answer(Action action, Action<Form, string> answer = null)
        {
            HashSet<Form> handled = new HashSet<Form>();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.Modal && f.Visible && handled.Add(f))
                    {
                        string text = Text(f);
                        Seen.Add(text);
                        (answer ?? ((form, t) => Press(form, "OK")))(f, text);
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
        }

        // A message box's text (Mono keeps it in a field), else the form's title.
        public static string Text(Form f)
        {
            FieldInfo field = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return field != null ? (string)field.GetValue(f) : f.Text;
        }

        // Clicks the button with that text (a message box's OK, Yes, No...), or closes the form.
        public static void Press(Form f, string button)
        {
            Button b = All(f).OfType<Button>().FirstOrDefault(x => x.Text.Replace("&", "") == button);
            if (b != null)
            {
                b.PerformClick();
            }
            else
            {
                f.Close();
            }
        }

        // Answers a file or folder dialog (Mono shows it as a form whose "owner" is the dialog) with
        // that path, or cancels it when the path is null.
        public static void Choose(Form f, string path)
        {
            if (path == null)
            {
                f.Close();
                return;
            }
            object dialog = f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).GetValue(f);
            if (dialog is FolderBrowserDialog folder)
            {
                folder.SelectedPath = path;
            }
            else
            {
                ((FileDialog)dialog).FileName = path;
            }
            f.DialogResult = DialogResult.OK;
        }

        public static IEnumerable<Control> All(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }
    }
}
