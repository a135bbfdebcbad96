using System;
using System.IO;
using UnityEngine;
using Xunit;

public class JobTests
{
	[Fact]
	public void BuyOpensTheStorePage ()
	{
		var output = new StringWriter ();
		Console.SetOut (output);
		new GameObject ("buy").AddComponent<buy_cs> ().gameObject.SendMessage ("buy");
		Assert.Contains ("OpenURL: https://play.google.com/store/apps/details?id=", output.ToString ());
	}
}
