/*
 * Exercises the TordeRel framework on the scripted engine player. Each test builds a scene with
 * Load and advances it with Player.Frame or Player.Run. The tests cover dependency waiting and
 * change notification in InitializationBehaviour, parallel and nested routines in WaitAll, the
 * Initializer lock, the sync states driven by LoadingManager, LayerManager's stack, SceneFader's
 * fade-in callbacks, and AssetBundleLoader. The two nested behaviours are probes that record what
 * the framework did to them so tests can assert the order afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class FrameworkTests : GameTest
{
    /// <summary>Depends on the LayerManager and notes each OnServiceChanged and what HasChanged said in it.</summary>
    private class LayerWatcher : InitializationBehaviour
    {
        /// <summary>
        /// Filled in by GetService once the LayerManager in the scene is found.
        /// </summary>
        public LayerManager layerManager;
        public readonly List<bool> changes = new List<bool>();

        protected override IEnumerable AwakeEx()
        {
            // Running base.AwakeEx in the same WaitAll keeps the base class's own initialization
            // alongside the service lookup.
            yield return WaitAll(base.AwakeEx(), GetService(ref layerManager));
        }

        protected override void OnServiceChanged()
        {
            // Records whether the LayerManager is among the services that changed for this call.
            changes.Add(HasChanged(layerManager));
        }
    }

    /// <summary>Waits for two timed routines side by side, one of them nested, and notes when each part ended.</summary>
    private class ParallelWaiter : InitializationBehaviour
    {
        public readonly List<string> ended = new List<string>();
        /// <summary>
        /// -1 marks that AwakeEx has not reached its end yet.
        /// </summary>
        public float initializedAt = -1f;

        protected override IEnumerable AwakeEx()
        {
            // The three routines step side by side, so AwakeEx ends with the longest one, at about
            // 0.3 s, rather than at 0.3 + 0.2 s.
            yield return WaitAll(base.AwakeEx(), Seconds(0.3f, "long"), Outer());
            initializedAt = Time.time;
        }

        private IEnumerable Outer()
        {
            // A yielded IEnumerable runs inline, so "outer" is added right after "inner" at about
            // 0.2 s.
            yield return Seconds(0.2f, "inner");
            ended.Add("outer");
        }

        private IEnumerable Seconds(float seconds, string name)
        {
            yield return new WaitForSeconds(seconds);
            ended.Add(name);
        }
    }

    private static LayerManager AddLayerManager()
    {
        var layerManager = Scenes.Add<LayerManager>("LayerManager");
        // Two layers: Screens given "Map" and Windows given an empty string; the tests use
        // Windows.
        Scenes.Serialize(layerManager, "layerDefinitions", Scenes.Layer("Screens", "Map"), Scenes.Layer("Windows", ""));
        return layerManager;
    }

    [Fact]
    public void SetChangedRunsOnServiceChangedOfEachDependantAfterTheOneRunWhenAwakeExEnds()
    {
        LayerManager layerManager = null;
        LayerWatcher first = null, second = null;
        // The LayerManager sits between the two watchers, so one depends on a service added before
        // it in the scene and the other on one added after it.
        Load(() =>
        {
            first = Scenes.Add<LayerWatcher>("First");
            layerManager = AddLayerManager();
            second = Scenes.Add<LayerWatcher>("Second");
        });
        Player.Run(0.1f);

        Assert.Same(layerManager, first.layerManager);
        // One entry, recorded when AwakeEx ended.
        Assert.Equal(new[] { true }, first.changes);

        layerManager.Set("Windows", "CoinsShop");
        // Two Sets of the same state add only one more entry to each watcher by the time of the
        // check.
        layerManager.Set("Windows", "CoinsShop");

        Assert.Equal(new[] { true, true }, first.changes);
        Assert.Equal(new[] { true, true }, second.changes);
    }

    [Fact]
    public void WaitAllStepsItsRoutinesSideBySideAndNestedRoutinesRunInline()
    {
        ParallelWaiter waiter = null;
        Load(() => waiter = Scenes.Add<ParallelWaiter>("Waiter"));

        Player.Run(0.5f);

        // Trace: inner ends at 0.2, outer right after it, long at 0.3.
        Assert.Equal(new[] { "inner", "outer", "long" }, waiter.ended);
        // The upper bound leaves room for the frame step after 0.3 s.
        Assert.InRange(waiter.initializedAt, 0.3f, 0.35f);
    }

    [Fact]
    public void BehavioursWokenUnderTheInitializerLockStartWhenTheLastLockIsDisposed()
    {
        Load(() => AddLayerManager());
        LayerWatcher watcher;
        // The watcher is created inside the inner lock. It still has no service after that lock is
        // disposed, because the outer one is held; its start only runs when the outer lock goes.
        using (Initializer.Lock())
        {
            using (Initializer.Lock())
                watcher = new GameObject("Watcher").AddComponent<LayerWatcher>();
            Assert.Null(watcher.layerManager);
        }
        Assert.NotNull(watcher.layerManager);
    }

    [Fact]
    public void ASyncGoesSyncingThenDoneWhenTheLoadingManagerHasLoadedWhatWasQueued()
    {
        LoadingManager loadingManager = null;
        WaitForLoadingManager waiter = null;
        RigidBodyOffset queued = null;
        Load(() =>
        {
            loadingManager = Scenes.Add<LoadingManager>("LoadingManager");
            waiter = Scenes.Add<WaitForLoadingManager>("Waiter");
            queued = Scenes.Add<RigidBodyOffset>("Body");
            Scenes.Add<Rigidbody2D>("Child", queued.transform);
        });
        Assert.Equal(SyncState.NotSynced, waiter.SyncState);

        waiter.StartSyncronization();
        // One frame moves the waiter to Syncing while the LoadingManager is still Unloaded.
        Player.Frame();
        Assert.Equal(SyncState.Syncing, waiter.SyncState);
        Assert.Equal(LoadingManager.LoadingState.Unloaded, loadingManager.State);

        Player.Run(0.6f);

        Assert.Equal(LoadingManager.LoadingState.Loaded, loadingManager.State);
        // The queued RigidBodyOffset finishes its sync, and its own object then has a Rigidbody2D
        // besides the one on its child.
        Assert.Equal(SyncState.Done, queued.SyncState);
        Assert.NotNull(queued.GetComponent<Rigidbody2D>());
        Assert.Equal(SyncState.Done, waiter.SyncState);
    }

    [Fact]
    public void AnInterruptedSyncStartsOverAndADisabledOneIsAborted()
    {
        WaitForLoadingManager waiter = null;
        Load(() =>
        {
            Scenes.Add<LoadingManager>("LoadingManager");
            waiter = Scenes.Add<WaitForLoadingManager>("Waiter");
        });
        waiter.StartSyncronization();

        // Interrupting goes back to NotSynced, so a new StartSyncronization starts over.
        waiter.InterruptAndResetSyncronization();
        Assert.Equal(SyncState.NotSynced, waiter.SyncState);

        waiter.StartSyncronization();
        // Disabling the component in the middle of a sync aborts it.
        waiter.enabled = false;
        Assert.Equal(SyncState.Aborted, waiter.SyncState);
    }

    [Fact]
    public void LayerManagerGoesBackThroughItsStack()
    {
        LayerManager layerManager = null;
        Load(() => layerManager = AddLayerManager());

        layerManager.Set("Windows", "CoinsShop", true);
        layerManager.Set("Windows", "PurchaseInProgressWindow", true);
        layerManager.Set("Windows", "PurchaseErrorWindow", true);
        // Each Set with true pushes the state it replaces: after the three Sets the stack ends in
        // CoinsShop and PurchaseInProgressWindow, and the error window is current.
        Assert.Equal("PurchaseInProgressWindow", layerManager.TopOfStack("Windows"));

        // CoinsShop is already on the stack, so the entries down to it are dropped and the empty
        // string beneath it becomes the top.
        layerManager.Set("Windows", "CoinsShop", true);
        Assert.Equal("CoinsShop", layerManager.GetLayerState("Windows"));
        Assert.Equal("", layerManager.TopOfStack("Windows"));

        // Setting from the stack takes that last entry and leaves the stack empty.
        layerManager.SetFromStack("Windows");
        Assert.True(layerManager.IsSet("Windows"));
        Assert.False(layerManager.HasSomethingOnStack("Windows"));
    }

    /// <summary>The fader of scene 0, kept over scene loads, with a second scene to load.</summary>
    private static SceneFader LoadFader()
    {
        SceneFader fader = null;
        Load(() => fader = Scenes.Add<CanvasGroup>("SceneFader").gameObject.AddComponent<SceneFader>());
        // Kept across scene loads like the scene-0 fader, so it survives loading "Next".
        Object.DontDestroyOnLoad(fader.gameObject);
        Player.AddScene("Next", () => Scenes.Add<Camera>("Camera"));
        return fader;
    }

    [Fact]
    public void ASceneLoadedWhileTheFaderFadesInFadesInToo()
    {
        var fader = LoadFader();

        fader.LoadScene("Next");
        Player.Run(1f);

        var cover = fader.GetComponent<CanvasGroup>();
        // After the load the cover has faded to fully transparent and no longer blocks input.
        Assert.True(cover.alpha <= 0f);
        Assert.False(cover.blocksRaycasts);
    }

    [Fact]
    public void ACallbackOnTheEndOfAFadeInRunsOnceAndNotAfterLaterFadeIns()
    {
        var fader = LoadFader();
        int completed = 0;
        fader.RegisterOnFadeInComplete(() => completed++);
        // The first fade-in ends within half a second and runs the callback once.
        Player.Run(0.5f);
        Assert.Equal(1, completed);

        fader.LoadScene("Next");
        Player.Run(1f);

        // The fade-in after loading "Next" does not run the callback again.
        Assert.Equal(1, completed);
    }

    /// <summary>An asset bundle loader in a scene of its own, with a bundle of no prefabs under the name given.</summary>
    private static AssetBundleLoader LoadBundleLoader(string bundleName)
    {
        AssetBundleLoader loader = null;
        Load(() => loader = Scenes.Add<AssetBundleLoader>("AssetBundleLoader"));
        // Registered after the scene is built, so the loader finds the bundle when a test asks for
        // it.
        AssetBundles.Register(bundleName);
        return loader;
    }

    [Fact]
    public void AVariantBundleWithAOneLetterVariantIsLoaded()
    {
        var loader = LoadBundleLoader("themesbundle.a");

        loader.StartCoroutine(loader.LoadVariantBundle("themesbundle.a"));
        Player.Run(0.2f);

        // The one-letter variant after the dot is accepted, and the bundle is both listed and
        // loaded.
        Assert.Contains(AssetBundleLoader.bundles, b => b.bundleName == "themesbundle.a" && b.bundle != null);
    }

    [Fact]
    public void ARequestForAnObjectTheBundleLacksEndsAlsoWhenItWasAskedForBefore()
    {
        var loader = LoadBundleLoader("emptybundle");
        int ended = 0;
        IEnumerable Request()
        {
            // Each request asks for an object the empty bundle lacks.
            yield return loader.LoadGameObjectFromAssetBundle("emptybundle", "Missing", null);
            ended++;
        }

        loader.StartCoroutine(Request());
        // The second request for the same missing object is started while the first is already
        // under way; both must still end.
        loader.StartCoroutine(Request());
        Player.Run(0.2f);

        Assert.Equal(2, ended);
    }
}
