using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvriVia.Tests
{
    /// <summary>
    /// Drives the program's forms as a user would: clicks their buttons, and answers the message
    /// boxes and dialogs they open from a timer, recording what each message box said.
    /// </summary>
    public static class Ui
    {
        public static readonly List<string> Messages = new List<string>();
        static readonly List<Func<Form, bool>> answers = new List<Func<Form, bool>>();
        [ThreadStatic] static Timer timer;
        static Exception failure;

        /// <summary>Answers the next modal form that <paramref name="answer"/> accepts (returns true for).</summary>
        public static void Then(Func<Form, bool> answer)
        {
            answers.Add(answer);
            Start();
        }

        /// <summary>Acts on the next modal form of type T, for instance a dialog of the program.</summary>
        public static void Then<T>(Action<T> act) where T : Form
        {
            Then(f => { if (!(f is T)) return false; act((T)f); return true; });
        }

        /// <summary>Answers the next message box with <paramref name="result"/>.</summary>
        public static void ThenMessage(DialogResult result)
        {
            Then(f => { if (!IsMessageBox(f)) return false; f.DialogResult = result; return true; });
        }

        /// <summary>Throws the first failure of a check made inside a dialog since Reset.</summary>
        public static void Check()
        {
            Exception ex = failure;
            failure = null;
            if (ex != null) throw new Exception("In a dialog: " + ex.Message, ex);
        }

        public static void Reset()
        {
            failure = null;
            Messages.Clear();
            answers.Clear();
            Start();
        }

        // Windows Forms timers run per thread, so each test thread gets its own. The answer runs
        // after the tick returns (BeginInvoke), so that the message boxes it opens in turn are
        // answered by later ticks.
        static void Start()
        {
            if (timer != null) return;
            timer = new Timer { Interval = 30 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.Visible || !f.Modal) continue;
                    if (failure != null) f.DialogResult = DialogResult.Cancel;
                    if (failure != null || f.Tag as string == "seen") continue;
                    f.Tag = "seen";
                    Form form = f;
                    f.BeginInvoke(new Action(() => Answer(form)));
                }
            };
            timer.Start();
        }

        static void Answer(Form f)
        {
            if (IsMessageBox(f)) Messages.Add(MessageText(f));
            // Taken off the list before it runs, so the dialogs it opens meet the next answers.
            Func<Form, bool> answer = answers.FirstOrDefault();
            if (answer != null) answers.RemoveAt(0);
            try
            {
                if (answer != null && answer(f)) return;
            }
            catch (Exception ex)
            {
                // A failed check inside a dialog closes it and fails the test in Check.
                failure = failure ?? ex;
                f.DialogResult = DialogResult.Cancel;
                return;
            }
            if (answer != null) answers.Insert(0, answer);
            if (IsMessageBox(f)) f.DialogResult = DialogResult.OK;
            else f.Tag = null;
        }

        public static bool IsMessageBox(Form f)
        {
            return f.GetType().Name.Contains("MessageBox");
        }

        /// <summary>The caption and the message of a message box, on one line.</summary>
        public static string MessageText(Form f)
        {
            FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return f.Text + ": " + (text == null ? "" : text.GetValue(f));
        }

        public static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (fi != null) return (T)fi.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        public static void Set(object o, string name, object value)
        {
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
        }

        /// <summary>Calls a private method, such as a menu item's click handler.</summary>
        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        /// <summary>Clicks a button of the form, found by its field name.</summary>
        public static void Click(object o, string button)
        {
            Get<Button>(o, button).PerformClick();
            Pump();
        }

        /// <summary>Lets the form handle what is queued: painting, Load, timers.</summary>
        public static void Pump(int ms = 100)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do { Application.DoEvents(); System.Threading.Thread.Sleep(10); } while (DateTime.Now < end);
        }

        /// <summary>Shows a form without blocking, as the start does, and runs its Load.</summary>
        public static T Show<T>(T form) where T : Form
        {
            form.Show();
            Pump();
            return form;
        }

        public static bool Said(string part)
        {
            return Messages.Any(m => m.Contains(part));
        }
    }
}
