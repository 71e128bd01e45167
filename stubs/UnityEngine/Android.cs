// Stand-in for Unity's API: the Java side of Android. Objects record what the code calls; runOnUiThread runs at once;
// an AlertDialog built and shown is kept for the host (Host.dialog), which can press its buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string in_javaInterface) { }
    }

    public class AndroidJavaObject
    {
        /// <summary>The Java class, and every call in order with its arguments.</summary>
        internal readonly string className;
        internal readonly List<KeyValuePair<string, object[]>> calls = new List<KeyValuePair<string, object[]>>();
        readonly Dictionary<string, object> statics = new Dictionary<string, object>();

        public AndroidJavaObject(string in_className, params object[] in_args)
        {
            className = in_className;
            calls.Add(new KeyValuePair<string, object[]>("<init>", in_args));
        }

        public FieldType GetStatic<FieldType>(string in_fieldName)
        {
            if (!statics.TryGetValue(in_fieldName, out var value))
            {
                statics[in_fieldName] = value = typeof(FieldType) == typeof(AndroidJavaObject) ? new AndroidJavaObject("android.app.Activity") : default(FieldType);
            }
            return (FieldType)value;
        }

        public void Call(string in_methodName, params object[] in_args) { Call<object>(in_methodName, in_args); }

        public ReturnType Call<ReturnType>(string in_methodName, params object[] in_args)
        {
            in_args = in_args ?? new object[] { null };
            calls.Add(new KeyValuePair<string, object[]>(in_methodName, in_args));
            if (in_methodName == "runOnUiThread" && in_args.Length > 0 && in_args[0] is AndroidJavaRunnable run) { run(); }
            if (in_methodName == "create" && className == "android.app.AlertDialog$Builder")
            {
                return (ReturnType)(object)new AndroidDialog(this);
            }
            if (in_methodName == "show" && this is AndroidDialog dialog) { Host.dialog = dialog; }
            if (typeof(ReturnType) == typeof(AndroidJavaObject)) { return (ReturnType)(object)this; }
            return default(ReturnType);
        }

        internal object[] Last(string in_methodName)
        {
            var found = calls.FindLast(c => c.Key == in_methodName);
            return found.Value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string in_className) : base(in_className) { }
    }

    /// <summary>Host API: a dialog built with AlertDialog$Builder and shown.</summary>
    public sealed class AndroidDialog : AndroidJavaObject
    {
        readonly AndroidJavaObject builder;

        internal AndroidDialog(AndroidJavaObject in_builder) : base("android.app.AlertDialog") { builder = in_builder; }

        public string title { get { return builder.Last("setTitle")?[0] as string; } }

        public string message { get { return builder.Last("setMessage")?[0] as string; } }

        /// <summary>The button's text and listener, "positive" or "negative"; null when not set.</summary>
        public object[] Button(string in_which)
        {
            return builder.Last(in_which == "positive" ? "setPositiveButton" : "setNegativeButton");
        }

        /// <summary>Presses a button: its listener's C# onClick runs (DialogInterface.BUTTON_POSITIVE is -1, NEGATIVE -2).</summary>
        public void Press(string in_which)
        {
            var button = Button(in_which);
            if (button == null || !(button.Length > 1 && button[1] is AndroidJavaProxy listener)) { return; }
            var method = listener.GetType().GetMethod("onClick");
            method?.Invoke(listener, new object[] { this, in_which == "positive" ? -1 : -2 });
        }
    }
}
