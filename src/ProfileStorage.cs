using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;
using TordeRel.CloudStorage;
using TordeRel.WrappedSystemIO;

/// <summary>
/// Reads and writes the profile file, through cloud storage when that service exists, otherwise
/// through the local file system.
/// </summary>
public class ProfileStorage:InitializationBehaviour
{
	private static CloudStorage cloudStorage = null;
	public const string serializedProfileFilename = "Profile.dat";
	
	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(),
			TryGetService(out cloudStorage), //a cloud storage service is optional
			WaitForServiceSync<CloudStorage>()
			);
	}

	private static string GetSerializedProfilePath()
	{
		// The same path is used for cloud storage, so both backends share one key.
		return Application.persistentDataPath+"/"+serializedProfileFilename;
	}

	public static bool DoesProfileExist()
	{
		string path = GetSerializedProfilePath();
		
		if(cloudStorage != null)	//we are using a cloud storage
			return cloudStorage.FileExists(path); //ask cloudStorage
		else
			return File.Exists(path);  //normally ask File
	}

	public static byte[] Read()
	{
		Debug.Log ("Reading Profile");

		string path = GetSerializedProfilePath ();
		byte[] bytes;
		
		if(cloudStorage != null)	//we are using a cloud storage
			bytes = cloudStorage.ReadAllBytes(path);
		else
			bytes = File.ReadAllBytes (path);

		return bytes;
	}

	public static void Write(byte[] bytes)
	{
		Debug.Log ("Writing Profile");
		
		string path = GetSerializedProfilePath ();

		if(cloudStorage != null)	//we are using a cloud storage
			cloudStorage.WriteAllBytes(path, bytes); //writing into cloudStorage
		else
			File.WriteAllBytes (path, bytes);  //normally write into File
	}
}
