// Stand-in for Visual Studio's automation model (EnvDTE), with only the members InstHelp calls.
// The toolbox is kept in EnvDTE/toolbox.txt under the user's application-data folder: each
// tab's name on a line of its own, followed by its items' names, each after one tab character.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;

namespace EnvDTE
{
	public enum vsToolBoxItemFormat { vsToolBoxItemFormatDotNetComponent }

	public interface DTE
	{
		Windows Windows { get; }
		void ExecuteCommand(string CommandName, string CommandArgs);
	}

	public class DTEClass : DTE
	{
		public Windows Windows { get; } = new Windows();

		public void ExecuteCommand(string CommandName, string CommandArgs)
		{
			Console.WriteLine(CommandName);
		}
	}

	public class Windows
	{
		const string ToolBoxWindow = "{B1E99781-AB81-11D0-B683-00AA00A3EE26}";
		readonly Window toolBox = new Window { Object = new ToolBox() };

		public Window Item(object index)
		{
			if (!ToolBoxWindow.Equals(index))
				throw new ArgumentException("No such window: " + index);
			return toolBox;
		}
	}

	public class Window
	{
		public object Object { get; internal set; }
	}

	public class ToolBox
	{
		public ToolBoxTabs ToolBoxTabs { get; } = new ToolBoxTabs();
	}

	public class ToolBoxTabs
	{
		readonly string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "EnvDTE", "toolbox.txt");
		readonly List<ToolBoxTab> tabs = new List<ToolBoxTab>();

		internal ToolBoxTabs()
		{
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
					if (line.StartsWith('\t'))
						tabs[^1].ToolBoxItems.items.Add(new ToolBoxItem(line.Substring(1), tabs[^1].ToolBoxItems));
					else
						tabs.Add(new ToolBoxTab(line, this));
		}

		public int Count => tabs.Count;

		public ToolBoxTab Item(object index) => tabs[(int)index - 1];

		public ToolBoxTab Add(string name)
		{
			tabs.Add(new ToolBoxTab(name, this));
			Save();
			return tabs[^1];
		}

		internal void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllLines(file, tabs.SelectMany(tab => tab.ToolBoxItems.items.Select(item => "\t" + item.Name).Prepend(tab.Name)));
		}
	}

	public class ToolBoxTab
	{
		internal ToolBoxTab(string name, ToolBoxTabs tabs)
		{
			Name = name;
			ToolBoxItems = new ToolBoxItems(tabs);
		}

		public string Name { get; }
		public ToolBoxItems ToolBoxItems { get; }

		public void Activate() { }
	}

	public class ToolBoxItems : IEnumerable
	{
		internal readonly List<ToolBoxItem> items = new List<ToolBoxItem>();
		internal readonly ToolBoxTabs tabs;

		internal ToolBoxItems(ToolBoxTabs tabs)
		{
			this.tabs = tabs;
		}

		public int Count => items.Count;

		public ToolBoxItem Item(object index) => items[(int)index - 1];

		// Goes over the items as they were when the loop began, so a loop may delete them.
		public IEnumerator GetEnumerator() => items.ToArray().GetEnumerator();

		// Adds an item for each public, non-abstract component type in the assembly at Data.
		public void Add(string Name, object Data, vsToolBoxItemFormat Format)
		{
			foreach (Type type in Assembly.LoadFrom((string)Data).GetExportedTypes())
				if (!type.IsAbstract && typeof(IComponent).IsAssignableFrom(type))
					items.Add(new ToolBoxItem(type.Name, this));
			tabs.Save();
		}
	}

	public class ToolBoxItem
	{
		readonly ToolBoxItems owner;

		internal ToolBoxItem(string name, ToolBoxItems owner)
		{
			Name = name;
			this.owner = owner;
		}

		public string Name { get; }

		public void Select() { }

		public void Delete()
		{
			owner.items.Remove(this);
			owner.tabs.Save();
		}
	}
}
