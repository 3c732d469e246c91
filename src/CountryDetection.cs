using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

public class CountryDetection : MonoBehaviour
{
	/// <summary>Stores the device region's country code under "CountryCode".</summary>
	public IEnumerator Locate()
	{
		string code = RegionInfo.CurrentRegion.TwoLetterISORegionName;
		// "IV" is the invariant region, not a country.
		if (code != "IV" && Regex.IsMatch(code, "^[A-Z]{2}$"))
			PlayerPrefs.SetString("CountryCode", code);
		PlayerPrefs.Save();
		yield break;
	}
}
