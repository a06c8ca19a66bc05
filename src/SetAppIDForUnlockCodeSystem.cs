using TordeRel.UnlockCode;
using TordeRel;
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class SetAppIDForUnlockCodeSystem : MonoBehaviour {
	public string productLine;
	public int appId;
	public int codeVersion; // Set Code type
	public int codeVersionSecret; // Set Code type secret
	// Use this for initialization
	void Start () {
		ServiceCodeHandling.appID = appId; // Set app id
		ServiceCodeHandling.productLine = productLine; // Set product line
		ServiceCodeHandling.codeVersion = codeVersion; // Set Code type version
		ServiceCodeHandling.codeVersionSecret = codeVersionSecret; // Set Code type version secret

		// Done after the ids are set, since it writes to the same static service.
		SetVersionNumber(Configuration.instance.version);
	}

    public static void SetVersionNumber(string version)
    {
        // Only digits, dots and spaces are kept, so "v1.2b" becomes "1.2".
        var allowedChars = new List<char>() { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.', ' ' };
        StringBuilder iOsRelatedVersion = new StringBuilder();
        foreach (var character in version)
        {
            if (allowedChars.Contains(character)) { iOsRelatedVersion.Append(character); }
        }

        //Clears error of v28 String
        string[] value = iOsRelatedVersion.ToString().Trim().Split('.', ' ');
        // int.Parse throws if a part is empty, e.g. when the version has no digits or has two dots
        // in a row.
        ServiceCodeHandling.appVersionMajor = value.Length > 0 ? int.Parse(value[0]) : 0;
        ServiceCodeHandling.appVersionMinor = value.Length > 1 ? int.Parse(value[1]) : 0;
    }
}
