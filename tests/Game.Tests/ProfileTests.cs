/*
 * Tests of profile storage. They read the saved file under persistentDataPath through
 * ProfileSerializer and check: creation on the first start, read-back after Restart, saving on
 * pause, replacement of unreadable or mismatched data, and a profile handed over for the next
 * start.
 */
using System.IO;
using UnityEngine.StandIn;
using Xunit;

public class ProfileTests : GameTest
{
    private string ProfilePath { get { return Path.Combine(persistentDataPath, ProfileStorage.serializedProfileFilename); } }

    /// <summary>
    /// Fails the test unless the bytes deserialize with Success, then returns the resulting
    /// profile.
    /// </summary>
    private static SerializedProfile Saved(byte[] bytes)
    {
        Assert.Equal(ProfileSerializer.DeSerializationStatus.Success, ProfileSerializer.Deserialize(bytes, out var profile));
        return profile;
    }

    private static int Coins(SerializedProfile profile)
    {
        int coins = -1;
        // The coin count comes back through Get's ref parameter.
        profile.serializedResources.premium1.Get(ref coins);
        return coins;
    }

    [Fact]
    public void TheFirstStartWritesANewProfileThatTheNextStartReadsBack()
    {
        string output = Play("wait 1", "screen");
        Assert.Contains("No profile exists. Creating new profile.", output);
        Assert.Contains("CurPremiumText: \"10\"", output);
        Assert.Contains("CurEnergyText: \"30\"", output);
        // A new profile starts with 10 coins and 30 energy, and the file already holds the coins
        // after the first second.
        Assert.Equal(10, Coins(Saved(File.ReadAllBytes(ProfilePath))));

        // Adding 5 gives 15, which the next start reads back from the file.
        PremiumProfile.instance.IncreasePremium(5, GameTracker.ResourceLocation.CheatGuiSource);
        Restart();
        output = Play("wait 1", "screen");

        Assert.Contains("Reading Profile", output);
        Assert.Contains("CurPremiumText: \"15\"", output);
    }

    [Fact]
    public void PausingWritesTheProfile()
    {
        Play("wait 1");
        KeysProfile.instance.IncreaseKeys(2, GameTracker.ResourceLocation.CheatGuiSource);

        // The file is read right after the pause step, so the two keys found there were written by
        // the pause.
        Play("pause");

        int keys = 0;
        Saved(File.ReadAllBytes(ProfilePath)).serializedResources.keys.Get(ref keys);
        Assert.Equal(2, keys);
    }

    [Fact]
    public void ADamagedOrOutdatedProfileIsReplacedByAFreshOne()
    {
        Directory.CreateDirectory(persistentDataPath);
        // Three arbitrary bytes fail to deserialize, so the start builds a fresh profile with the
        // default 10 coins.
        File.WriteAllBytes(ProfilePath, new byte[] { 1, 2, 3 });
        string output = Play("wait 1", "screen");
        Assert.Contains("Deserializing persistent profile failed! Creating new Profile.", output);
        Assert.Contains("CurPremiumText: \"10\"", output);

        // A well-formed stream whose header version is Undefined, with header and profile each
        // written under a Fixed32 length prefix. It is rejected as HeaderMismatch and yields no
        // profile.
        var header = new SerializedProfileHeader { version = SerializedProfileHeader.Version.Undefined };
        using (var stream = new MemoryStream())
        {
            var serializer = new GundalfProtoBufSerializer();
            serializer.SerializeWithLengthPrefix(stream, header, header.GetType(), ProtoBuf.PrefixStyle.Fixed32, 0);
            serializer.SerializeWithLengthPrefix(stream, new SerializedProfile(), typeof(SerializedProfile), ProtoBuf.PrefixStyle.Fixed32, 0);
            Assert.Equal(ProfileSerializer.DeSerializationStatus.HeaderMismatch, ProfileSerializer.Deserialize(stream.ToArray(), out var outdated));
            Assert.Null(outdated);
        }
    }

    [Fact]
    public void AProfileHandedOverBeforeARestartIsLoadedInsteadOfTheSavedOne()
    {
        var handedOver = new SerializedProfile();
        handedOver.serializedResources.premium1.Set(77);
        ProfileSerializer.Serialize(handedOver, out var bytes);
        // Bytes placed here before the first Play are loaded instead of the file, and the field is
        // null afterwards.
        Profile.profileToLoadOnRestart = bytes;

        string output = Play("wait 1", "screen");

        Assert.Contains("CurPremiumText: \"77\"", output);
        Assert.Null(Profile.profileToLoadOnRestart);
    }
}
