/*
 * Loads scene index 1 once startup services are ready. It first waits for the prefabs provider to
 * finish. Only when the cloud storage configuration enables cloud does it also wait for
 * CloudStorage.
 */
using TordeRel;
using TordeRel.CloudStorage; 
using UnityEngine.SceneManagement;

public class MainMenuLoader : InitializationBehaviour
{
	private PrefabsServicesProvider provider;

	public float fixedDelay = 0.0f;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref provider));

		//Wait for the prefabs manager to load.
		yield return WaitForServiceSync(provider);

		CloudStorageConfiguration cloudProfile = null;
		yield return GetService(ref cloudProfile);
		if (cloudProfile.enableCloud)
			yield return WaitForServiceSync<CloudStorage>();

		// Load the main scene.
		SceneManager.LoadSceneAsync(1);
	}
}
