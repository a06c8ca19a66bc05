using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using TordeRel.CheatGui;
using Cursor = TordeRel.CheatGui.Cursor;
using TordeRel.Math;
using UnityEngine;

/// <summary>
/// This manager can give information about trophies that the
/// user has gathered.
/// </summary>
public class TrophyManager : SingletonInitializationBehaviour<TrophyManager> {

	/// <summary>
	/// Assigns every trophy type a visible representation.
	/// </summary>
	public List<TrophySpriteMapping> trophySprites;

	/// <summary>
	/// Needed to store trophies that the user has gathered.
	/// </summary>
	private TargetProfile levelProfile;

	/// <summary>
	/// Stores the currently selected level package for cheatgui display.
	/// </summary>
	private int selectedLevelPackage;

	/// <summary>
	/// Waits for this instance and waits for other dependencies.
	/// </summary>
	/// <returns>The awake enumerator.</returns>
	protected override IEnumerable AwakeEx() {
		yield return InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			GetService(out levelProfile),
			WaitForService<LevelPackages>());
	}

	/// <summary>
	/// Sums the collected trophies of the given classes over every target of every level package.
	/// With no class given, it logs an error and the sum is 0; listing a class twice counts it
	/// twice.
	/// </summary>
	public int getTotalCollectedTrophiesCount(params ATrophy.TrophyClass[] trophyClass) {
		if (trophyClass.Length == 0) {
			Debug.LogError("Called function without any param defined! Will return 0!");
		}
		return LevelPackages.instance.levelPackages.Sum(
			x => x.targets.Sum( 
			      	y => trophyClass.Sum(z => y.GetCollectedTrophiesCount(z))));
	}

	/// <summary>
	/// Selects the suitable representation for a given trophy state.
	/// </summary>
	/// <returns>The trophy prefab.</returns>
	/// <param name="trophyType">Internal trophy representation.</param>
	/// <param name="gatheredSprite"><c>true</c> if collected, <c>false</c> if it's not.</param>
	internal GameObject getTrophyPrefab(ATrophy.TrophyType trophyType, bool gatheredSprite) {
		// First throws if no mapping in trophySprites has this trophy type, so every type that can
		// be shown needs an entry.
		return gatheredSprite ? 
			this.trophySprites.First(x => x.trophyType == trophyType).gatheredPrefab : 
			this.trophySprites.First(x => x.trophyType == trophyType).ungatheredPrefab;
	}

	protected override void OnServiceChanged() {
		// Passes a change of the level profile on to this manager's own listeners.
		if (HasChanged(levelProfile)) {
			SetChanged();
		}
	}

	/// <summary>
	/// Draws cheat gui display where every trophy of every level of the game gets displayed.
	/// Additionally every trophy can get altered (remove, add).
	/// 
	/// Because this script is dedicated to level displays (trophies belong to levels), this
	/// method doesn't influences other displays.
	/// </summary>
	/// <returns>The trophies.</returns>
	/// <param name="cursor">Base for cheat gui display calculations.</param>
	/// <param name="isRenderPass">If this is <c>true</c> it will draw controls on cheat gui, if
	/// it's <c>false</c>, nothing will get drawn. Therefore this method will either
	/// only compute or draw.
	/// The reason for this is: we can't tell if the user has altered the gui control before
	/// the method has ended.</param>
	[CheatGuiCustomContent]
	private Cursor DrawTrophies(Cursor cursor, bool isRenderPass) {
		List<PackageInfo> levels = LevelPackages.instance.levelPackages;
		if (levels.Count == 0) {
			return cursor;
		}
		// selectedLevelPackage is wrapped only further down, so if the package list shrinks
		// between calls this index can be out of range.
		PackageInfo selectedPackage = levels[this.selectedLevelPackage];
		Rect controlRect;
		float blockWidth;

		//Display trophy count
		controlRect = cursor.Allocate(CheatGui.lineHeight);
		// The first row is split into eighths only to seed blockWidth; the next row takes one of
		// those eighths off its own width.
		blockWidth = controlRect.width / 8.0f;
		GUI.Label(controlRect,
		          "Total Trophies: " + this.getTotalCollectedTrophiesCount(ATrophy.TrophyClass.Normal) +
				  " / " + this.getTotalCollectedTrophiesCount(ATrophy.TrophyClass.Special), 
		          CheatGui.labelStyle);

		// Level package bar.
		controlRect = cursor.Allocate(CheatGui.lineHeight);
		// The package bar is one block narrower than the line, and that width is split into eight:
		// one block for "<", six for the name, one for ">".
		controlRect.width -= blockWidth;
		blockWidth = controlRect.width / 8.0f;
		
		// Decrease button
		controlRect.width = blockWidth;
		// Buttons are only drawn on the render pass, so the delta stays 0 on the layout pass and
		// the selection changes once per click.
		int packageDelta = 0;
		if (isRenderPass && GUI.Button(controlRect, "<", CheatGui.buttonStyle)) {
			packageDelta = -1;
		}
		
		// Level Package name
		controlRect.x += controlRect.width;
		controlRect.width = blockWidth * 6.0f;
		if (isRenderPass) {
			GUIStyle packageNameStyle = new GUIStyle(CheatGui.labelStyle);
			packageNameStyle.alignment = TextAnchor.MiddleCenter;
			packageNameStyle.fontStyle = FontStyle.Bold;
			GUI.Label(controlRect, selectedPackage.name, packageNameStyle);
		}
		
		// Increase button
		controlRect.x += controlRect.width;
		controlRect.width = blockWidth;
		if (isRenderPass && GUI.Button(controlRect, ">", CheatGui.buttonStyle)) {
			packageDelta = 1;
		}
		
		// Update selected level package
		this.selectedLevelPackage = NumberHelper.WrapIndex(
			this.selectedLevelPackage + packageDelta, levels.Count);

		//Get level index
		foreach (TargetInfo target in selectedPackage.targets) {
			// Only level targets carry an index; other targets show their name alone.
			string levelIndex = String.Empty;
			if (target is LevelTargetInfo) {
				levelIndex = ((LevelTargetInfo) target).index.ToString() + " ";
			}

			//Display level name
			string levelName = levelIndex + target.name;
			controlRect = cursor.Allocate(CheatGui.labelStyle, levelName);
			if (isRenderPass) {
				GUIStyle levelNameStyle = new GUIStyle(CheatGui.labelStyle);
				levelNameStyle.fontStyle = FontStyle.Bold;
				GUI.Label(controlRect, levelName, levelNameStyle);
			}
			// Indent is undone after each target, so the trophy rows sit under their level name
			// and the next target starts back at the base indent.
			cursor.Indent(10);

			//Trophies only belong to levels, no further actions for other target types
			if (target.GetTargetType() == TargetInfo.TargetType.LEVEL) {
				//Display trophies
				LevelTargetInfo level = (LevelTargetInfo) target;
				foreach (ATrophy trophy in level.trophies) {
					controlRect = cursor.Allocate(CheatGui.lineHeight);
					// The left half shows the trophy text; the right half is moved over by the
					// same width for the toggle.
					controlRect.width /= 2.0f;
					
					if (isRenderPass) {
						//Display trophy detail as text
						GUI.Label(controlRect,
						          "(" + trophy.Id + ") " + 
						          trophy.getTrophyTarget(0) + " " + 
						          trophy.getTrophyType().ToString(),
						          CheatGui.labelStyle);
					}

					float trophyWidth = controlRect.width;
					controlRect.xMin += trophyWidth;
					controlRect.xMax += trophyWidth;
					
					//Display toggle
					bool oldValue = level.IsLevelTrophyCollected(trophy.Id);
					if (isRenderPass) {
						bool newValue = GUI.Toggle(controlRect, oldValue, "Collected", CheatGui.toggleStyle);
						if (oldValue != newValue) {
							if (newValue) {
								TargetProfile.instance.SetTrophyCollected(level, trophy);
							} else {
								TargetProfile.instance.SetTrophyUncollected(level, trophy);
							}
						}
					}
				}
			}
			cursor.Indent(-10);
		}
		return cursor;
	}
}
