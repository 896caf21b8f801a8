using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh install: no prefs, a rewarded ad ready that finishes, and the
/// log captured.
/// </summary>
public abstract class FreshInstall
{
	protected readonly StringWriter log = new StringWriter();

	protected FreshInstall()
	{
		Console.SetOut(log);
		PlayerPrefs.DeleteAll();
		Advertisement.ready = true;
		Advertisement.result = ShowResult.Finished;
	}

	protected static void Wait(float seconds)
	{
		Host.Step(0.1f, (int)Math.Round(seconds * 10));
	}
}
