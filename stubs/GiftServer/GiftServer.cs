// Stand-in for the game's gift-key server (a remote server, not part of this build): answers redeem
// requests from the key table keys.txt beside it, and remembers which single-use keys were redeemed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public static class GiftServer
{
	const string RedeemPath = "/api/demongate/redeem/";

	static readonly HashSet<string> redeemed = new HashSet<string>();

	/// <summary>
	/// For a redeem path: "#-#" for an unknown key, "#0#" for a single-use key already redeemed, else
	/// "key|message|tokens". Any other path gets an empty answer.
	/// </summary>
	public static string Answer(string path)
	{
		if (!path.StartsWith(RedeemPath)) return string.Empty;
		var key = path.Substring(RedeemPath.Length);

		foreach (var line in File.ReadLines(Path.Combine(AppContext.BaseDirectory, "GiftServer", "keys.txt")).Skip(1))
		{
			var fields = line.Split('|');
			if (fields[0] != key) continue;
			if (fields[1] == "single" && !redeemed.Add(key)) return "#0#";
			return key + "|" + string.Join("|", fields.Skip(2));
		}

		return "#-#";
	}
}
