// Stand-in for the Android device and for the framework that the app compiles against (Mono.Android, the
// AppCompat support library, Xamarin.Essentials): only the members that the app calls. Its Main is the
// launcher, the device's screen and touch.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android
{
	public class Resource
	{
		public class Drawable
		{
			public const int IcDialogInfo = 17301659;
		}
	}

	// Starts the app's main activity, prints the screen, then takes one command a line: "<id> <text>" types
	// into an EditText, "<id>" clicks a Button, a dialog button's text clicks it, "back" presses Back.
	static class Launcher
	{
		static void Main(string[] args)
		{
			Type main = Assembly.LoadFrom(args[0]).GetTypes().First(t => t.GetCustomAttribute<App.ActivityAttribute>()?.MainLauncher == true);
			((App.Activity)Activator.CreateInstance(main)).Start();
			Print();
			for (string line; (line = Console.ReadLine()) != null; )
			{
				Touch(line.Trim());
				Print();
			}
		}

		static void Touch(string line)
		{
			App.Activity top = App.Activity.Stack.Last();
			Support.V7.App.AlertDialog dialog = Support.V7.App.AlertDialog.Shown;
			string[] command = line.Split(new[] { ' ' }, 2);
			Widget.TextView view = top.Views.Find(v => v.Name == command[0]);
			if (dialog != null)
			{
				dialog.Click(line);
			}
			else if (line == "back")
			{
				top.OnBackPressed();
			}
			else if (view is Widget.Button button)
			{
				if (button.Enabled)
				{
					button.PerformClick();
				}
			}
			else if (view != null)
			{
				view.Text = command.Length > 1 ? command[1] : "";
			}
		}

		static void Print()
		{
			App.Activity top = App.Activity.Stack.Last();
			Console.WriteLine("== " + top.GetType().GetCustomAttribute<App.ActivityAttribute>().Label + " ==");
			foreach (Widget.TextView view in top.Views)
			{
				Console.WriteLine(view.Name + ": " + view.Text + (view is Widget.Button ? (view.Enabled ? " [activo]" : " [inactivo]") : ""));
			}
			Support.V7.App.AlertDialog dialog = Support.V7.App.AlertDialog.Shown;
			if (dialog != null)
			{
				Console.WriteLine("** " + dialog.Title + " **\n" + dialog.Message + "\n" + string.Join(" ", dialog.Buttons.Select(b => "[" + b.Key + "]")));
			}
			if (Widget.Toast.Shown != null)
			{
				Console.WriteLine("(" + Widget.Toast.Shown + ")");
				Widget.Toast.Shown = null;
			}
		}
	}
}

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public string Icon { get; set; }
	}

	public class Activity : Content.Context
	{
		// The activities on screen, the top one last.
		internal static List<Activity> Stack = new List<Activity>();
		internal List<Widget.TextView> Views = new List<Widget.TextView>();

		internal void Start()
		{
			Stack.Add(this);
			OnCreate(null);
		}

		protected virtual void OnCreate(OS.Bundle savedInstanceState)
		{
		}

		// Inflates the layout that the app's Resource.Layout id names, from the layout XML shipped in the app's
		// assembly: one view of the element's type for each element with an android:id.
		public void SetContentView(int layoutResID)
		{
			Type resource = GetType().Assembly.GetTypes().First(t => t.Name == "Resource");
			string name = resource.GetNestedType("Layout").GetFields().First(f => (int)f.GetValue(null) == layoutResID).Name;
			XNamespace android = "http://schemas.android.com/apk/res/android";
			foreach (XElement element in XDocument.Load(GetType().Assembly.GetManifestResourceStream("layout." + name)).Descendants().Where(e => e.Attribute(android + "id") != null))
			{
				var view = (Widget.TextView)Activator.CreateInstance(Type.GetType("Android.Widget." + element.Name.LocalName));
				view.Name = element.Attribute(android + "id").Value.Split('/')[1];
				view.Id = (int)resource.GetNestedType("Id").GetField(view.Name).GetValue(null);
				view.Text = (string)element.Attribute(android + "text") ?? "";
				Views.Add(view);
			}
		}

		public T FindViewById<T>(int id) where T : Widget.TextView
		{
			return (T)Views.Find(v => v.Id == id);
		}

		public void StartActivity(Content.Intent intent)
		{
			((Activity)Activator.CreateInstance(intent.Type)).Start();
		}

		protected virtual void OnDestroy()
		{
		}

		// Finishes this activity and shows the one below; with none left, the app ends.
		public virtual void OnBackPressed()
		{
			Stack.Remove(this);
			OnDestroy();
			if (Stack.Count == 0)
			{
				Environment.Exit(0);
			}
		}

		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Content.PM.Permission[] grantResults)
		{
		}
	}
}

namespace Android.Content
{
	public class Context
	{
	}

	public class Intent
	{
		internal Type Type;

		public Intent(Context packageContext, Type type)
		{
			Type = type;
		}
	}
}

namespace Android.Content.PM
{
	public enum Permission
	{
		Denied = -1,
		Granted = 0
	}
}

namespace Android.OS
{
	public class Bundle
	{
	}

	public static class Process
	{
		public static int MyPid()
		{
			return System.Diagnostics.Process.GetCurrentProcess().Id;
		}

		public static void KillProcess(int pid)
		{
			System.Diagnostics.Process.GetProcessById(pid).Kill();
		}
	}
}

namespace Android.Runtime
{
	[AttributeUsage(AttributeTargets.Parameter)]
	public class GeneratedEnumAttribute : Attribute
	{
	}
}

namespace Android.Support.V7.App
{
	public class AppCompatActivity : Android.App.Activity
	{
	}

	// Stays shown until one of its buttons is clicked, which closes it and runs that button's handler.
	public class AlertDialog
	{
		internal static AlertDialog Shown;
		internal string Title, Message;
		internal List<KeyValuePair<string, EventHandler>> Buttons = new List<KeyValuePair<string, EventHandler>>();

		internal void Click(string text)
		{
			foreach (KeyValuePair<string, EventHandler> button in Buttons.Where(b => b.Key == text))
			{
				Shown = null;
				button.Value(this, EventArgs.Empty);
			}
		}

		public class Builder
		{
			private AlertDialog dialog = new AlertDialog();

			public Builder(Content.Context context)
			{
			}

			public Builder SetTitle(string title)
			{
				dialog.Title = title;
				return this;
			}

			public Builder SetIcon(int iconId)
			{
				return this;
			}

			public Builder SetMessage(string message)
			{
				dialog.Message = message;
				return this;
			}

			public Builder SetPositiveButton(string text, EventHandler handler)
			{
				dialog.Buttons.Add(new KeyValuePair<string, EventHandler>(text, handler));
				return this;
			}

			public Builder SetNegativeButton(string text, EventHandler handler)
			{
				return SetPositiveButton(text, handler);
			}

			public AlertDialog Show()
			{
				Shown = dialog;
				return dialog;
			}
		}
	}
}

namespace Android.Widget
{
	public class TextView
	{
		internal string Name;
		public int Id { get; set; }
		public string Text { get; set; }
		public bool Enabled { get; set; } = true;
	}

	public class EditText : TextView
	{
	}

	public class Button : TextView
	{
		public event EventHandler Click;

		public bool PerformClick()
		{
			Click?.Invoke(this, EventArgs.Empty);
			return true;
		}
	}

	public enum ToastLength
	{
		Short,
		Long
	}

	// Shown once, at the next print of the screen.
	public class Toast
	{
		internal static string Shown;
		private string text;

		public static Toast MakeText(Content.Context context, string text, ToastLength duration)
		{
			return new Toast { text = text };
		}

		public void Show()
		{
			Shown = text;
		}
	}
}

namespace Xamarin.Essentials
{
	public static class Platform
	{
		public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle)
		{
		}

		public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
		{
		}
	}
}
