using System;

/// <summary>Throws when a condition the code relies on fails.</summary>
public static class Assert
{
	public static void IsTrue(bool condition)
	{
		if (!condition)
			throw new Exception("Assertion failed");
	}

	public static void IsNotNull(object value)
	{
		IsTrue(value != null);
	}
}
