/*
 * Holds the selected target and applies it immediately, after a delay, or after the next scene
 * finishes loading. SetSelectedTarget either assigns at once or starts one tracked delayed
 * coroutine, and the SelectedTarget setter raises OnSelectedTargetSet. When a scene loads while
 * ToSetOnSceneLoad is set, SceneLoaded fires and a coroutine waits for a loaded LoadingManager
 * before applying that target. A cheat GUI section lists level packages and lets their targets,
 * secret rooms and hints be marked or cleared.
 */
using UnityEngine;
using System.Collections;
using TordeRel;
using System.Collections.Generic;
using TordeRel.CheatGui;
using UnityEngine.SceneManagement;
using TordeRel.Math;
using Cursor = TordeRel.CheatGui.Cursor;

public class TargetManager : SingletonInitializationBehaviour<TargetManager>
{
	public event System.Action SceneLoaded;
	public event System.Action OnSelectedTargetSet;

	public const string levelsPath = "/Project/LevelsSerialized/";

	#region Properties
	public bool ShowTargetInfo { get; set; }

	private int selectedLevelPackage;

	/// <summary>
	/// Non-null while a delayed selection is waiting; DelayedTargetSet clears it when done.
	/// </summary>
	private TordeRel.Coroutines.CustomCoroutines.CoroutineEx targetSetCoroutine;

	private TargetInfo _selectedTarget;
	public TargetInfo SelectedTarget
	{
		get
		{
			return _selectedTarget;
		}
		private set
		{
			// SetChanged runs only on a real change, but OnSelectedTargetSet fires on every
			// assignment, even of the same target.
			if (_selectedTarget != value)
			{
				_selectedTarget = value;
				SetChanged();
			}

			if (OnSelectedTargetSet != null)
			{
				OnSelectedTargetSet();
			}
		}
	}

	public void SetSelectedTarget(TargetInfo info, bool showTargetInfo, float delay = 0f)
	{
		this.ShowTargetInfo = showTargetInfo;

		if (delay == 0)
		{
			SelectedTarget = info;
		}
		else
		{
			// While one delayed selection is pending, further delayed requests are dropped, so the
			// first one wins.
			if (targetSetCoroutine == null)
			{
				StartCoroutine(DelayedTargetSet(info, showTargetInfo, delay), ref targetSetCoroutine);
			}
		}
	}

	private IEnumerable DelayedTargetSet(TargetInfo info, bool showTargetInfo, float delay)
	{
		yield return new WaitForSeconds(delay);
		// Calls back with zero delay, so the value is assigned directly and ShowTargetInfo is set
		// again.
		SetSelectedTarget(info, showTargetInfo);
		targetSetCoroutine = null;
	}

	/// <summary>
	/// If TargetInfo is not null it gets set after loading the next scene.
	/// </summary>
	public TargetInfo ToSetOnSceneLoad { get; set; }

	LoadingManager loader;

	#endregion

	#region Public
	protected override System.Collections.IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx());
		this.ShowTargetInfo = false;

		SceneManager.sceneLoaded += SceneManager_sceneLoaded;
	}

	private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
	{
		if(ToSetOnSceneLoad != null)
		{
			if (SceneLoaded != null)
			{
				SceneLoaded();
			}
			StartCoroutine(DelayedNextLevelSet());
		}
	}

	private IEnumerable DelayedNextLevelSet()
	{
		// Skips a frame, then polls once per frame until a LoadingManager exists and reports
		// Loaded.
		yield return null;
		loader = FindObjectOfType<LoadingManager>();

		while (loader == null || loader.State != LoadingManager.LoadingState.Loaded)
		{
			yield return null;
			loader = FindObjectOfType<LoadingManager>();
		}

		// ToSetOnSceneLoad is read only now, after loading, and applied half a second later with
		// target info hidden; clearing it afterwards stops later scene loads from reapplying it.
		yield return DelayedTargetSet(ToSetOnSceneLoad, false, 0.5f);

		ToSetOnSceneLoad = null;
	}

	#endregion

	#region CheatGui

	/// <summary>
	/// Cheat GUI content drawn in two passes: rows are allocated from the cursor on every pass so
	/// the layout matches, while labels and most controls are drawn only when isRenderPass is true.
	/// </summary>
	[CheatGuiCustomContent]
	private Cursor DrawLevels(Cursor cursor, bool isRenderPass)
	{
		var levelPackages = LevelPackages.instance.levelPackages;
		if (levelPackages.Count == 0)
		{
			return cursor;
		}

		var selectedPackage = levelPackages[selectedLevelPackage];

		var rect = cursor.Allocate(CheatGui.lineHeight);

		// Width math: for a 640 px row, w is 80, the row shrinks to 560, and w becomes 70, giving
		// two 70 px arrows around a 420 px label.
		var w = rect.width / 8f;

		rect.width -= w;
		w = rect.width / 8f;

		rect.width = w;
		var change = 0;
		if (isRenderPass && GUI.Button(rect, "<", CheatGui.buttonStyle))
		{
			change = -1;
		}
		rect.x += rect.width;
		rect.width = 6 * w;

		if (isRenderPass)
		{
			var labelStyle = new GUIStyle(CheatGui.labelStyle);
			labelStyle.alignment = TextAnchor.MiddleCenter;
			labelStyle.fontStyle = FontStyle.Bold;
			GUI.Label(rect, selectedPackage.name, labelStyle);
		}

		rect.x += rect.width;
		rect.width = w;
		if (isRenderPass && GUI.Button(rect, ">", CheatGui.buttonStyle))
		{
			change = 1;
		}

		// The arrow step of -1, 0 or +1 is applied here through WrapIndex with the package count.
		selectedLevelPackage = NumberHelper.WrapIndex(selectedLevelPackage + change, levelPackages.Count);

		//all done lock buttons
		rect = cursor.Allocate(CheatGui.lineHeight);
		// Two half-width buttons; shifting both xMin and xMax by the width moves the rect to the
		// right half.
		rect.width /= 2f;

		if (GUI.Button(rect, "All Unlocked", CheatGui.buttonStyle))
		{
			foreach (var target in selectedPackage.targets)
			{
				TargetProfile.instance.SetTargetDone(target);
			}
		}

		var diff = rect.width;
		rect.xMin += diff;
		rect.xMax += diff;

		if (GUI.Button(rect, "All Locked", CheatGui.buttonStyle))
		{
			foreach (var target in selectedPackage.targets)
			{
				TargetProfile.instance.SetTargetNotDone(target);
			}
		}

		foreach (var t in selectedPackage.targets)
		{
			// Each target row is indented by 10 and the indent is undone at the end of the
			// iteration.
			cursor.Indent(10f);
			rect = cursor.Allocate(CheatGui.lineHeight);
			rect.width /= 2f;

			if (isRenderPass)
			{
				var prefix = string.Empty;
				var lvlInfo = t as LevelTargetInfo;
				if (lvlInfo != null)
				{
					prefix = lvlInfo.index + " ";
				}
				

				GUI.Label(rect, prefix + t.name, CheatGui.labelStyle);
			}
			diff = rect.width;
			rect.xMin += diff;
			rect.xMax += diff;

			var done = t.IsTargetDone();
			if (isRenderPass)
			{
				// The profile is changed only when the user flips the toggle away from the stored
				// state.
				bool newDone = GUI.Toggle(rect, done, "Done", CheatGui.toggleStyle);
				if (done != newDone)
				{
					if (newDone)
					{
						TargetProfile.instance.SetTargetDone(t);
					}
					else
					{
						TargetProfile.instance.SetTargetNotDone(t);
					}
				}
			}

			if (t is LevelTargetInfo)
			{
				//unlocked SecretRooms Buttons
				var rooms = (t as LevelTargetInfo).GetUnlockedLevelSecretRooms();
				if (rooms.Count > 0)
				{
					rect = cursor.Allocate(CheatGui.lineHeight);
					if (isRenderPass)
					{
						GUI.Label(rect, "Unlocked Secret Rooms:", CheatGui.labelStyle);
					}

					cursor.Indent(10f);

					for (int i = 0; i < rooms.Count; i++)
					{
						rect = cursor.Allocate(CheatGui.lineHeight);
						rect.width /= 2;

						if (isRenderPass)
						{
							GUI.Label(rect, rooms[i], CheatGui.labelStyle);
						}
						diff = rect.width;
						rect.xMin += diff;
						rect.xMax += diff;

						if (isRenderPass && GUI.Button(rect, "Delete"))
						{
							(t as LevelTargetInfo).LockLevelSecretRoom(rooms[i]);
						}
					}
					cursor.Indent(-10f);
				}

				//unlocked secret hints
				var hints = (t as LevelTargetInfo).GetUnlockedLevelSecretHints();
				if (hints.Count > 0)
				{
					rect = cursor.Allocate(CheatGui.lineHeight);
					if (isRenderPass)
					{
						GUI.Label(rect, "Unlocked Hints:", CheatGui.labelStyle);
					}

					cursor.Indent(10f);

					for (int i = 0; i < hints.Count; i++)
					{
						rect = cursor.Allocate(CheatGui.lineHeight);
						rect.width /= 2;

						if (isRenderPass)
						{
							GUI.Label(rect, hints[i], CheatGui.labelStyle);
						}
						diff = rect.width;
						rect.xMin += diff;
						rect.xMax += diff;

						if (isRenderPass && GUI.Button(rect, "Delete"))
						{
							(t as LevelTargetInfo).LockLevelSecretHint(hints[i]);
						}
					}
					cursor.Indent(-10f);
				}
			}

			cursor.Indent(-10f);
		}

		return cursor;
	}
	#endregion
}
