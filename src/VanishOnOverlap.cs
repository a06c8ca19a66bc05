/*
 * Fades this object's material alpha along fadeAlpha while the character's collider overlaps its
 * 2D trigger. Entering runs curTime forward and leaving runs it back. Each frame clamps it between
 * 0 and the time of the curve's last key, and the fade stops at either end. AwakeEx fetches the
 * CharacterPhysics service whose collider the trigger handlers compare against.
 */
using UnityEngine;
using System.Collections;


[SerializeWithLevel]
public class VanishOnOverlap : LevelStateListeningInitializationBehaviour
{
	[SerializeFieldWithLevel(0)]
	public AnimationCurve fadeAlpha;
	
	Fade fade = Fade.Stay;
	public float curTime;
	Renderer render;
	Color col;
	CharacterPhysics charPhysics;
	
	private Material material;
	
	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref charPhysics));
		render = this.GetComponent<MeshRenderer>();
		
		// A private copy of the material keeps alpha changes off the shared material; OnDestroyEx
		// destroys the copy.
		material = MonoBehaviour.Instantiate(render.sharedMaterial);
		render.material = material;
		col = Color.white;
		material.color = col;
	}
	
	protected override void OnDestroyEx()
	{
		base.OnDestroyEx();
		
		Destroy(material);
	}
	
	void Update ()
	{
		if(fade != Fade.Stay)
		{
			switch(fade)
			{
				case Fade.FadeIn:
					curTime += Time.deltaTime;
					break;
				case Fade.FadeOut:
					curTime -= Time.deltaTime;
					break;
				default:
					break;
			}
			
			curTime = Mathf.Clamp(curTime,0,fadeAlpha.keys[fadeAlpha.keys.Length-1].time);
			col.a = fadeAlpha.Evaluate(curTime);
			material.color = col;
			if(curTime == 0 || curTime == fadeAlpha.keys[fadeAlpha.keys.Length-1].time)
				fade = Fade.Stay;
		}
				
	}
	
	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll == charPhysics.characterCollider)
		{
			fade = Fade.FadeIn;
		}
	}
	
	void OnTriggerExit2D(Collider2D coll)
	{
		if(coll == charPhysics.characterCollider)
		{
			
			fade = Fade.FadeOut;
		}
	}
	
	enum Fade
	{
		FadeIn,
		FadeOut,
		Stay
	}
}
