/*
 * Drives InstHelp's non-public Main and its nested AdsInstaller through reflection against a
 * toolbox text file in a fresh temp folder, then reads the file back to check which tabs and items
 * remain.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

/// <summary>
/// These public components are what ToolBoxItems.Add finds in this assembly during the install
/// test.
/// </summary>
public class AdsConnection : Component { }
public class AdsCommand : Component { }
public class AdsDataAdapter : Component { }
public class AdsCommandBuilder : Component { }

// Runs InstHelp as the program joins it, with the stand-in's toolbox file in a folder of its own.
public class InstallTests
{
	static readonly Type Install = Assembly.Load("InstHelp").GetType("InstHelp.Install");
	readonly string toolbox;

	public InstallTests()
	{
		string home = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		// On Unix, .NET takes the ApplicationData folder from XDG_CONFIG_HOME, so each test
		// instance gets its own toolbox file.
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
		toolbox = Path.Combine(home, "EnvDTE", "toolbox.txt");
		Directory.CreateDirectory(Path.GetDirectoryName(toolbox));
	}

	/// <summary>
	/// The args array is wrapped in object[] so Invoke passes it as Main's single parameter.
	/// </summary>
	void Main(params string[] args) =>
		Install.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });

	[Theory]
	[InlineData("uninstall")]
	[InlineData("UNINSTALL")]
	public void UninstallTakesTheFourItemsOffTheDataTab(string arg)
	{
		// Only the Data tab's four Ads items should go; Pointer, SqlConnection and the Other tab's
		// AdsConnection stay.
		File.WriteAllText(toolbox, "Data\n\tPointer\n\tAdsConnection\n\tAdsCommand\n\tAdsDataAdapter\n\tAdsCommandBuilder\n\tSqlConnection\nOther\n\tAdsConnection\n");

		Main(arg);

		Assert.Equal(new[] { "Data", "\tPointer", "\tSqlConnection", "Other", "\tAdsConnection" }, File.ReadAllLines(toolbox));
	}

	[Theory]
	[InlineData("remove")]
	[InlineData("uninstall", "user")]
	public void OtherArgumentsDoNothing(params string[] args)
	{
		File.WriteAllText(toolbox, "Data\n\tAdsConnection\n");

		Main(args);

		Assert.Equal("Data\n\tAdsConnection\n", File.ReadAllText(toolbox));
	}

	[Theory]
	[InlineData("Data\n\tAdsConnection\n")]
	[InlineData("Other\n")]
	public void InstallReplacesTheComponentsButTheCommandBuilder(string before)
	{
		File.WriteAllText(toolbox, before);
		// True lets CreateInstance use the nested type's non-public constructor.
		Type installerType = Install.GetNestedType("AdsInstaller", BindingFlags.NonPublic);
		object installer = Activator.CreateInstance(installerType, true);
		MethodInfo install = installerType.GetMethod("Install");

		install.Invoke(installer, new object[] { "" });
		Assert.Equal(before, File.ReadAllText(toolbox));

		// Data must be the last tab and hold exactly these three items, in any order.
		install.Invoke(installer, new object[] { typeof(AdsConnection).Assembly.Location });
		string[] items = File.ReadAllLines(toolbox).SkipWhile(line => line != "Data").ToArray();
		Assert.Equal("Data", items[0]);
		Assert.Equal(new[] { "\tAdsCommand", "\tAdsConnection", "\tAdsDataAdapter" }, items[1..].Order());
	}
}
