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
        static readonly Queue<Func<Form, bool>> answers = new Queue<Func<Form, bool>>();
        static Timer timer;

        /// <summary>Answers the next modal form that <paramref name="answer"/> accepts (returns true for).</summary>
        public static void Then(Func<Form, bool> answer)
        {
            answers.Enqueue(answer);
            Start();
        }

        /// <summary>Answers the next message box with <paramref name="result"/>.</summary>
        public static void ThenMessage(DialogResult result)
        {
            Then(f => { if (!IsMessageBox(f)) return false; f.DialogResult = result; return true; });
        }

        public static void Reset()
        {
            Messages.Clear();
            answers.Clear();
            Start();
        }

        static void Start()
        {
            if (timer != null) return;
            timer = new Timer { Interval = 30 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.Visible || !f.Modal || f.Tag as string == "answered") continue;
                    if (answers.Count > 0 && answers.Peek()(f)) { answers.Dequeue(); f.Tag = "answered"; }
                    else if (IsMessageBox(f)) f.DialogResult = DialogResult.OK;
                    else continue;
                    if (IsMessageBox(f)) Messages.Add(MessageText(f));
                }
            };
            timer.Start();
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
