/*
 * Exposes the profile's completed-tutorial dictionary once `AwakeEx` has assigned
 * `serializedTutorials`. Reading `completedTutorials` earlier throws a `NullReferenceException`.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class TutorialProfile : SingletonInitializationBehaviour<TutorialProfile>
{
	[System.NonSerialized]
	SerializedTutorials serializedTutorials;
	
	public Dictionary<string, bool> completedTutorials { get => serializedTutorials.completedTutorials; }

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			GetService(out Profile profile)
		);

		serializedTutorials = profile.serializedProfile.serializedTutorials;
	}
}
