/// <summary>A country and the ad networks to show there.</summary>
public class AdInfo
{
	string country;
	string[] networks;

	public void SetCountry(string value)
	{
		country = value;
	}

	public string GetCountry()
	{
		return country;
	}

	public void SetNetworks(string[] value)
	{
		networks = value;
	}

	public string[] GetNetworks()
	{
		return networks;
	}
}
