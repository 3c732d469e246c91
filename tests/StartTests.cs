/*
 * Runs the console entry point with scripted input that clicks Options and quits, captures its
 * output, and checks for the main menu buttons and the options screen's music label.
 */
using System;
using System.IO;
using UnityEngine;

namespace Tests;

using Xunit;

public class StartTests : Play
{
	[Fact]
	public void TheStartShowsTheMainMenuAndAnswersTypedCommands()
	{
		Host.Reset();
		TextWriter output = Console.Out;
		StringWriter written = new StringWriter();
		Console.SetIn(new StringReader("click Options\nquit\n"));
		Console.SetOut(written);
		try { Program.Main(); }
		finally { Console.SetOut(output); }
		string text = written.ToString();
		Assert.Contains("button: Play", text);
		Assert.Contains("button: Options", text);
		Assert.Contains("button: infoTexture", text);
		Assert.Contains("label: Music:", text);
	}
}
