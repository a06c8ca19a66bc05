/*
 * Defines the reward configuration types, one subclass per Reward.RewardType, each holding only
 * the data its reward needs. The XmlInclude list on the base lets XmlSerializer write and read a
 * RewardConfigEntry value as any of the seven listed subclasses, recording which one it is. Each
 * subclass that carries data has a public parameterless constructor beside one that fills its
 * fields. Readers such as RewardTextSetter switch on GetRewardType and cast the config to the
 * matching subclass, so each override must return the type that fits its class.
 */
using System.Xml.Serialization;

[System.Serializable]
[XmlInclude( typeof( CharacterRewardConfigEntry ) )]
[XmlInclude( typeof( PuzzleTileRewardConfigEntry ) )]
[XmlInclude( typeof( PremiumRewardConfigEntry ) )]
[XmlInclude( typeof( JelliesRewardConfigEntry ) )]
[XmlInclude( typeof( EnergyRewardConfigEntry ) )]
[XmlInclude( typeof( MaxEnergyPlus1RewardConfigEntry ) )]
[XmlInclude( typeof( KeyRewardConfigEntry ) )]
public abstract class RewardConfigEntry {
    public abstract Reward.RewardType GetRewardType();
}

[System.Serializable]
public class CharacterRewardConfigEntry : RewardConfigEntry {
    public int characterId;

    /// <summary>
    /// XmlSerializer needs this parameterless constructor. It creates the object with it and then
    /// sets the public fields.
    /// </summary>
    public CharacterRewardConfigEntry() {
    }

    public CharacterRewardConfigEntry(int characterId) {
        this.characterId = characterId;
    }

    public override Reward.RewardType GetRewardType() {
        return Reward.RewardType.Character;
    }
}

[System.Serializable]
public class PuzzleTileRewardConfigEntry : RewardConfigEntry {
	public int puzzleId;
	public int tileId;

	public PuzzleTileRewardConfigEntry() {
	}

	/// <summary>
	/// Both ids are needed: RewardTextSetter looks the puzzle up by puzzleId.
	/// </summary>
	public PuzzleTileRewardConfigEntry(int puzzleId, int tileId) {
		this.puzzleId = puzzleId;
		this.tileId = tileId;
	}

	public override Reward.RewardType GetRewardType() {
		return Reward.RewardType.PuzzleTile;
	}
}

[System.Serializable]
public class PremiumRewardConfigEntry : RewardConfigEntry {
    public int amount;

    public PremiumRewardConfigEntry() {
    }

    public PremiumRewardConfigEntry(int amount) {
        this.amount = amount;
    }

    public override Reward.RewardType GetRewardType() {
        return Reward.RewardType.Premium;
    }
}

[System.Serializable]
public class JelliesRewardConfigEntry : RewardConfigEntry {
    public int amount;

    public JelliesRewardConfigEntry() {
    }

    public JelliesRewardConfigEntry(int amount) {
        this.amount = amount;
    }

    public override Reward.RewardType GetRewardType() {
        return Reward.RewardType.Jellies;
    }
}

[System.Serializable]
public class EnergyRewardConfigEntry : RewardConfigEntry {
    public int amount;

    public EnergyRewardConfigEntry() {
    }

    public EnergyRewardConfigEntry(int amount) {
        this.amount = amount;
    }

    public override Reward.RewardType GetRewardType() {
        return Reward.RewardType.Energy;
    }
}

/// <summary>
/// Carries no data, because the type alone identifies the reward. RewardTextSetter shows it as "+1
/// MAX". The implicit default constructor is enough for XmlSerializer.
/// </summary>
[System.Serializable]
public class MaxEnergyPlus1RewardConfigEntry : RewardConfigEntry {
    public override Reward.RewardType GetRewardType() {
        return Reward.RewardType.MaxEnergyPlus1;
    }
}

[System.Serializable]
public class KeyRewardConfigEntry : RewardConfigEntry {
    public int amount;

    public KeyRewardConfigEntry() {
    }

    public KeyRewardConfigEntry(int amount) {
        this.amount = amount;
    }

    public override Reward.RewardType GetRewardType() {
        return Reward.RewardType.Key;
    }
}
