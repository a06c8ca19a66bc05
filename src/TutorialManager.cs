using System.Collections;
using System.Collections.Generic;
using TordeRel;
using TordeRel.CheatGui;
using Cursor = TordeRel.CheatGui.Cursor;
using UnityEngine;

/// <summary>
/// Holds the one tutorial popup that is current and stores finished tutorials in TutorialProfile by
/// id.
/// </summary>
public class TutorialManager : SingletonInitializationBehaviour<TutorialManager> {
    /// <summary>
    /// If the game shows a tutorial, this time string will be not null.
    /// </summary>
    public string tutorial { get; private set; }
	
    /// <summary>
    /// The whole tutorial text with all links and special text (not only name tags) generated.
    /// </summary>
    public string tutorialText { get; private set; }

    /// <summary>
    /// Layer manager is needed to read some prefab states (which screens are shown or hidden).
    /// </summary>
    private LayerManager layerManager;
	
    /// <summary>
    /// Character manager to check whether characters have been hatched.
    /// </summary>
    private CharacterManager characterManager;
	
    private string tutorialName = string.Empty;
    private StatisticsProfile statisticsProfile;
    private Localizer localizer;
    private TipManager tipManager;
    private SceneState sceneState;
    private TargetManager targetManager;
    
    /// <summary>
    /// Iterates several convenience classes for feedback which were (not) to retrieve. 
    /// </summary>
    protected override IEnumerable AwakeEx() {
        yield return InitializationBehaviour.WaitAll(
                base.AwakeEx(),
                GetService(out characterManager),
                GetService(out statisticsProfile),
                GetService(out localizer),
                GetService(out tipManager),
                GetService(out sceneState),
                GetService(out targetManager)
            );

        // Fetched after the wait and again on every scene state change, so it follows the
        // LayerManager of the current scene.
        this.layerManager = GetService<LayerManager>();

        sceneState.StateChanged += OnSceneStateChanged;
    }

    protected override void OnDestroyEx() {
        // sceneState is null if destruction comes before AwakeEx finished, and then nothing was
        // subscribed.
        if (sceneState != null)
            sceneState.StateChanged -= OnSceneStateChanged;
        base.OnDestroyEx();
    }

    private void OnSceneStateChanged(SceneState.State state) {
        this.layerManager = GetService<LayerManager>();
    }
	
    /// <summary>
    /// Each check may call ShowTutorial, and later ones overwrite earlier ones, so when several
    /// match, the last in this order is shown.
    /// </summary>
    public void CheckTutorials() {
        if(!IsCompleted("TreasureScreen")) {
            if(this.layerManager.IsSet("Screens", "Treasure")) {
                ShowTutorial("TreasureScreen", "LC_TreasureScreenTutorial");
            }
        }
		
        if(!IsCompleted("CharScreen")) {
            if(this.layerManager.IsSet("Screens", "Character")) {
                ShowTutorial("CharScreen", "LC_CharScreenTutorial");
            }
        }
		
        if(!IsCompleted("FirstCrownChallengeUnlock")) {
            if(this.layerManager.IsSet("Screens", "Win")) {
                ShowTutorial("FirstCrownChallengeUnlock", "LC_CrownChallengeTutorial");
            }
        }
	
        if(!IsCompleted("TrophiesKeys")) {
            if(this.layerManager.IsSet("Screens", "Map") || this.layerManager.IsSet("Screens", "MiniGame")) {
                // highestSucceededLevel must be at least 1.
                if(HasPlayerFinishedLevel(1)) { // level 1 already has two trophies
                    ShowTutorial("TrophiesKeys", "LC_TrophiesKeysTutorial");
                }
            }
        }
    }
	
    public bool IsPlayerInLevel(int level) {
        // Compares the target info string with the number written as text, e.g. level 3 matches
        // "3".
        return targetManager.SelectedTarget.GetTargetType() == TargetInfo.TargetType.LEVEL && targetManager.SelectedTarget.targetInfo == level.ToString();
    }
	
    public bool HasPlayerFinishedLevel(int level) {
        return statisticsProfile.highestSucceededLevel >= level;
    }
	
    public bool HasPlayerCollectedCrowns() {
        return statisticsProfile.specialTrophies > 0;
    }
	
    public bool HasPlayerHatchedFirstCharacter() {
        var characters = characterManager.characters;
		
        // Fewer than two characters can never give two hatched ones.
        if(characters.Count < 2) {
            return false;
        }
		
        var numberOfHatchedCharacters = 0;
        foreach(var character in characters) {
            if(character.CharacterState != SerializedCharacter.CharacterState.Locked) {
                numberOfHatchedCharacters++;
            }
        }
		
        // Two characters that are not Locked are needed, not one.
        if(numberOfHatchedCharacters >= 2) {
            return true;
        }
		
        return false;
    }
    
    /// <summary>
    /// A button (NOT a key) was pressed and will indirectly let the system know,
    /// a tutorial isn't needed anymore. The tutracker will be updated to know
    /// the tutorial state for the next game sessions. 
    /// </summary>
    public void CompleteTutorial() {
        if(!string.IsNullOrEmpty(tutorial)) { 
            CompleteTutorial(this.tutorial); 
        }
    }

    /// <summary>
    /// The popup says CONTINUE its commonly known as a button.
    /// It will inform the game system to reset its internal tutorial status.
    /// </summary>
    private void CompleteTutorial(string tutorial) {
        // Completion is marked by the key being present, since IsCompleted checks only
        // ContainsKey; the stored bool is never read.
        TutorialProfile.instance.completedTutorials[tutorial] = true;
        // Clearing the id hides the popup through TutorialVisibility.
        this.tutorial = null;
        this.tutorialText = null;
        SetChanged();
    }
    
    /// <summary>
    /// Tells whether the given tutorial has already been completed.
    /// </summary>
    public bool IsCompleted(string tutorial) {
        return TutorialProfile.instance.completedTutorials.ContainsKey(tutorial);
    }

    /// <summary>
    /// This will initiate a tutorial popup with the special tutorial id and
    /// text from the given locaId. Furthermore it can initiate a tip saving.
    /// </summary>
    public void ShowTutorial(string tutorialId, string locaId, bool addAsTip = false) {
        // Replaces any tutorial already shown without completing it.
        this.tutorial = tutorialId;
		
        this.tutorialText = this.localizer.Text(locaId);
				
        if(addAsTip) {
            // The tip uses the localization id, not the tutorial id.
            this.tipManager.AddNewTip(locaId, false);
        }
		
        SetChanged();
    }

    /// <summary>
    /// Cheat gui output for the knowledge of tutorial states. 
    /// </summary>
    [CheatGuiCustomContent]
    private Cursor DrawTutorials(Cursor cursor, bool isRenderPass) {
        Dictionary<string, bool> tutorials = TutorialProfile.instance.completedTutorials;

        cursor.Indent(10);
        foreach(var tutorial in tutorials.Keys) {
            Rect controlRect = cursor.Allocate(CheatGui.lineHeight);
            if(isRenderPass) {
                Rect labelRect = controlRect;
                labelRect.width *= 0.6f;
                GUI.Label(labelRect, tutorial, CheatGui.labelStyle);
                
                Rect resetRect = controlRect;
                resetRect.x += labelRect.width;
                resetRect.width *= 0.4f;
                if(GUI.Button(resetRect, "x", CheatGui.buttonStyle)) {
                    // Removing the key changes the dictionary being iterated, so the loop must
                    // stop right after it.
                    tutorials.Remove(tutorial);
                    break;
                }
            }
        }
        cursor.Indent(-10);
        
        if(isRenderPass) {
            Rect inputRect = cursor.Allocate(CheatGui.lineHeight);
            Rect labelRect = inputRect;
            labelRect.width *= 0.6f;
            tutorialName = GUI.TextField(labelRect, tutorialName, CheatGui.argumentTextInputStyle);
            
            Rect buttonRect = inputRect;
            buttonRect.x += labelRect.width;
            buttonRect.width *= 0.4f;
            if(GUI.Button(buttonRect, "Add", CheatGui.buttonStyle)) {
                // Adds whatever is typed, empty text included, as a completed key; it also clears
                // any popup now shown.
                CompleteTutorial(tutorialName);
            }
        }
        
        return cursor;
    }
}
