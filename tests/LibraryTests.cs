/*
 * Exercises the backend, the socket match and the library helpers inside a running TestGame,
 * mostly by capturing what Debug.Log prints and counting or matching its lines. The EventBus tests
 * register and dispatch by type, string and int keys and unregister their callbacks afterwards.
 * The pool tests trace cache counts through Init, Allocate, Recycle and MaxCacheCount. The service
 * tests toggle MonoServiceCreator.IsUnitTestMode and restore it in a finally. Some tests reach
 * private members or internal types by reflection, and several wait on the game so that
 * end-of-frame destruction and timed callbacks happen before the asserts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// J27-J29: the Sydelio backend against the Nakama stand-in, TestSocket's match, and the Sydelio library parts.
public class LibraryTests
{
    // What Debug.Log wrote to standard output while the action ran.
    static string Logged(Action action)
    {
        // The same capture as in the economy tests; finally restores the previous writer before
        // the log is read, so a throwing action still leaves Console.Out as it was.
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(new TestGame.Tee(log, old));
        try { action(); }
        finally { Console.SetOut(old); }
        return log.ToString();
    }

    /// <summary>
    /// Escaping makes characters such as [ and ' match literally; unescaped, "[saves/" would open a
    /// character class. Matches are counted without overlap.
    /// </summary>
    static int Count(string log, string text) => Regex.Matches(log, Regex.Escape(text)).Count;

    [Fact]
    public void J27_TestSydelioStoresAndReadsBackTheCoin()
    {
        using var game = new TestGame();
        string log = Logged(() => game.Run("add TestSydelio", "wait 0.1"));
        // Five stores are logged, and the coin is read back with the value it was stored with.
        Assert.Equal(5, Count(log, "Successfully stored objects [saves/"));
        Assert.Contains("Coint: 10200", log);
    }

    [Fact]
    public async Task J27_TheBackendStoresAndReadsBackEachUsersPrefs()
    {
        using var game = new TestGame();
        // Two backends, logged in in two different ways, act as two users, so the same pref key
        // holds a different value for each.
        SydelioBackend me = new SydelioBackend(), other = new SydelioBackend();
        await me.LoginWithDeviceUID();
        await other.LoginWithGoogle("google-token");
        // One owner-only pair of permissions, reused for every write.
        var own = (ReadPermission.OwenerRead, WritePermession.OwnerWrite);
        await me.SetPrefInt("coin", 7, own.Item1, own.Item2);
        await other.SetPrefInt("coin", 9, own.Item1, own.Item2);
        await me.SetPrefFloat("damage", 20.5f, own.Item1, own.Item2);
        await me.SetPrefObject("ship", new ShipDataInfor(3), own.Item1, own.Item2);
        Assert.Equal((7, 9, 20.5f, 3), (await me.GetPrefInt("coin"), await other.GetPrefInt("coin"),
            await me.GetPrefFloat("damage"), (await me.GetPrefObject<ShipDataInfor>("ship")).Level));
        await me.DeletePref("coin");
        // A deleted int pref reads back as 0, and deleting it for one user leaves the other user's
        // 9.
        Assert.Equal(0, await me.GetPrefInt("coin"));
        Assert.Equal(9, await other.GetPrefInt("coin"));
    }

    [Fact]
    public void J28_TwoTestSocketsMatchAndEachReceivesTheOthersState()
    {
        using var game = new TestGame();
        string log = Logged(() => game.Run("add TestSocket", "add TestSocket", "wait 0.1"));
        Assert.Equal(2, Count(log, "Socket connected."));
        Assert.Equal(2, Count(log, "Matched '"));
        // Each sends on joining and replies to the first state it gets, so each receives two.
        Assert.Equal(4, Count(log, "Match state '"));
        // Reads the private _replyPending flag by reflection; both sockets must have cleared it
        // once they replied.
        var replyPending = typeof(TestSocket).GetField("_replyPending", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        // Where(s => s) uses Unity's object truth test to drop scene objects that have no
        // TestSocket.
        Assert.Equal(new object[] { false, false }, Host.SceneObjects.Select(o => o.GetComponent<TestSocket>()).Where(s => s).Select(replyPending.GetValue));
        // Quitting disconnects both sockets, and each logs it once.
        Assert.Equal(2, Count(Logged(game.Commands.Quit), "Socket disconnected."));
    }

    /// <summary>
    /// Structs used only as type keys for EventBus.
    /// </summary>
    struct Ping { public int N; }
    struct Tick1 { }
    struct Tick2 { }

    [Fact]
    public void J29_EventBusDispatchesByTypeStringAndIntKeys()
    {
        using var game = new TestGame();
        var got = new List<string>();
        Action<Ping> onPing = p => got.Add("ping " + p.N);
        Action onPingBare = () => got.Add("ping");
        Action<object> onWin = o => got.Add("win " + o);
        Action<object> onWinToo = o => got.Add("win too " + o);
        Action<object> onOne = o => got.Add("one " + o);
        Action onOneBare = () => got.Add("one");
        string log = Logged(() =>
        {
            EventBus.Register(onPing);
            EventBus.Register(onPing);
            EventBus.Register<Ping>(onPingBare);
            EventBus.Register("Win", onWin);
            EventBus.Register("Win", onWinToo);
            EventBus.Register(1, onOne);
            EventBus.Register(1, onOneBare);
            // Ping with N 2 reaches onPing once, because its second Register was a duplicate, and
            // then the bare callback: "ping 2", "ping".
            EventBus.Dispatch(new Ping { N = 2 });
            // With no argument a default Ping is sent, so N is 0: "ping 0", "ping".
            EventBus.Dispatch<Ping>();
            EventBus.Dispatch("Win", 5);
            // An int key dispatched with no argument passes null, which prints as "one " with its
            // trailing space, then "one".
            EventBus.Dispatch(1);
            // The string "1" is not the int key 1, and string keys are case-sensitive, so these
            // two dispatches give the two warnings checked below.
            EventBus.Dispatch("1");
            EventBus.Dispatch("win");
            // onPing was kept only once, so one UnRegister removes it entirely.
            EventBus.UnRegister(onPing);
            EventBus.UnRegister<Ping>(onPingBare);
            EventBus.UnRegister("Win", onWin);
            EventBus.UnRegister(1, onOne);
            EventBus.UnRegister(1, onOneBare);
            // Ping and the int key 1 now have no callbacks but do not warn, because they were
            // registered before; "Win" still reaches onWinToo, with null.
            EventBus.Dispatch(new Ping { N = 3 });
            EventBus.Dispatch("Win");
            EventBus.Dispatch(1, "x");
        });
        // The same delegate twice is kept once; two callbacks of one object under one key are both kept.
        Assert.Equal(new[] { "ping 2", "ping", "ping 0", "ping", "win 5", "win too 5", "one ", "one", "win too " }, got);
        // Only keys never registered warn; keys of one kind never reach another.
        Assert.Equal(2, Count(log, "[warn] Unibus.Dispatch failed to send"));
        Assert.Contains("[warn] Unibus.Dispatch failed to send: (key:1, action:)", log);
        Assert.Contains("[warn] Unibus.Dispatch failed to send: (key:win, action:)", log);
    }

    struct Pong { }

    /// <summary>
    /// The Pong registration binds Hear(Pong) and the string and int registrations bind
    /// Hear(object), so each round of dispatches adds 3 to every Ear still registered.
    /// </summary>
    class Ear
    {
        public int Heard;
        public void Hear(Pong p) => Heard++;
        public void Hear(object o) => Heard++;
    }

    [Fact]
    public void J29_EventBusKeepsTwoListenersWhoseCallbacksShareAHash()
    {
        using var game = new TestGame();
        // Of the many listeners a game makes, two sooner or later share an identity hash, and so their callbacks' hash.
        var byHash = new Dictionary<int, Ear>();
        Ear a, b = new Ear();
        // Keeps making Ears, each stored under its identity hash, until a new one repeats an
        // earlier hash; a is that earlier Ear and b the new one. The dictionary holds every Ear,
        // so none is collected.
        while (!byHash.TryGetValue(RuntimeHelpers.GetHashCode(b), out a)) { byHash[RuntimeHelpers.GetHashCode(b)] = b; b = new Ear(); }
        foreach (var ear in new[] { a, b })
        {
            EventBus.Register<Pong>(ear.Hear);
            EventBus.Register("Hash", ear.Hear);
            EventBus.Register(7, ear.Hear);
        }
        void DispatchAll() { EventBus.Dispatch(new Pong()); EventBus.Dispatch("Hash"); EventBus.Dispatch(7); }
        DispatchAll();
        // Both Ears hear all three keys despite the shared hash; unregistering b must not remove
        // a, so a reaches 6 while b stays at 3.
        Assert.Equal((3, 3), (a.Heard, b.Heard));
        EventBus.UnRegister<Pong>(b.Hear);
        EventBus.UnRegister("Hash", b.Hear);
        EventBus.UnRegister(7, b.Hear);
        DispatchAll();
        Assert.Equal((6, 3), (a.Heard, b.Heard));
        // Removes a as well, so no callback of this test stays registered.
        EventBus.UnRegister<Pong>(a.Hear);
        EventBus.UnRegister("Hash", a.Hear);
        EventBus.UnRegister(7, a.Hear);
    }

    [Fact]
    public void J29_EventBusCallbacksMayLeaveOrJoinDuringADispatch()
    {
        using var game = new TestGame();
        var got = new List<string>();
        Action<object> first = null, second = o => got.Add("second"), late = o => got.Add("late");
        // During the dispatch of "Join" it unregisters itself and registers late.
        first = o =>
        {
            got.Add("first");
            EventBus.UnRegister("Join", first);
            EventBus.Register("Join", late);
        };
        EventBus.Register("Join", first);
        EventBus.Register("Join", second);
        EventBus.Dispatch("Join");
        // The first dispatch calls only first and second; late, added mid-dispatch, waits for the
        // next dispatch.
        Assert.Equal(new[] { "first", "second" }, got);
        got.Clear();
        EventBus.Dispatch("Join");
        // Sorted because the test does not fix the order of late and second.
        Assert.Equal(new[] { "late", "second" }, got.OrderBy(s => s));
        // Removes the remaining callbacks.
        EventBus.UnRegister("Join", second);
        EventBus.UnRegister("Join", late);
    }

    class Listener : MonoBehaviour { }

    [Fact]
    public void J29_BoundSubscriptionsFollowTheObjectsLife()
    {
        using var game = new TestGame();
        var go = new GameObject("Listener");
        var listener = go.AddComponent<Listener>();
        int enabledCount = 0, aliveCount = 0;
        // The Tick1 binding is silent while the object is inactive and hears again once it is
        // reactivated; the Tick2 binding hears even while it is inactive.
        listener.BindUntilDisable<Tick1>(t => enabledCount++);
        listener.BindUntilDestroy<Tick2>(() => aliveCount++);
        // Trace: Tick1 counts 1, stays 1 while inactive, then 2; Tick2 is heard once, while
        // inactive.
        EventBus.Dispatch(new Tick1());
        go.SetActive(false);
        EventBus.Dispatch(new Tick1());
        EventBus.Dispatch(new Tick2());
        go.SetActive(true);
        EventBus.Dispatch(new Tick1());
        Assert.Equal(2, enabledCount);
        UnityEngine.Object.Destroy(go);
        // Destroy takes effect after the frame, so the test waits before checking that both
        // bindings are gone.
        game.Wait(0.02f);
        EventBus.Dispatch(new Tick1());
        EventBus.Dispatch(new Tick2());
        Assert.Equal(2, enabledCount);
        Assert.Equal(1, aliveCount);
    }

    class Shell : IPoolable
    {
        public bool IsRecycled { get; set; }
        public int Recycled;
        public void OnRecycled() => Recycled++;
    }

    [Fact]
    public void J29_ObjectPoolsWarmUpTrimAndRefuseADoubleRecycle()
    {
        using var game = new TestGame();
        var pool = SafeObjectPool<Shell>.Instance;
        // Init(5, 8) leaves 5 cached; two allocations take that to 3, and Init(10, 6) then tops it
        // up to 6.
        pool.Init(5, 8);
        Assert.Equal(5, pool.CurCount);
        Shell a = pool.Allocate(), b = pool.Allocate();
        pool.Init(10, 6);
        Assert.Equal(6, pool.CurCount);
        // Recycling a puts it back (6 to 7); recycling it again is refused, and the count stays 7.
        Assert.Equal((true, false, 7), (pool.Recycle(a), pool.Recycle(a), pool.CurCount));
        // The recycled a is the object handed out next.
        Assert.Same(a, pool.Allocate());
        // With MaxCacheCount at 0, Init(0, 20) fills 20 objects; setting MaxCacheCount to 12 then
        // trims the cache to 12.
        pool.MaxCacheCount = 0;
        pool.Init(0, 20);
        Assert.Equal(20, pool.CurCount);
        pool.MaxCacheCount = 12;
        Assert.Equal(12, pool.CurCount);
        // At the cap of 12, recycling b is refused: the count stays 12, and b is not marked
        // recycled.
        Assert.Equal((false, 12, 2, false), (pool.Recycle(b), pool.CurCount, b.Recycled, b.IsRecycled));
        pool.Dispose();
        // Dispose drops the shared pool, so Instance makes a new one.
        Assert.NotSame(pool, SafeObjectPool<Shell>.Instance);

        int made = 0;
        // The factory counts each list it makes, the reset clears a list when it is recycled, and
        // the last argument is 2.
        var simple = new SimpleObjectPool<List<int>>(() => { made++; return new List<int>(); }, l => l.Clear(), 2);
        List<int> x = simple.Allocate(), y = simple.Allocate(), z = simple.Allocate();
        // The third allocation makes a new list and none are left cached; since made is 3, the
        // first two came from lists already made, which matches the 2 passed above.
        Assert.Equal((3, 0), (made, simple.CurCount));
        x.Add(1);
        // Recycling runs the reset, so x comes back empty and is the next list allocated.
        Assert.Equal((true, 0), (simple.Recycle(x), x.Count));
        Assert.Same(x, simple.Allocate());
    }

    [Fact]
    public void J29_PoolGameObjectReusesRecycledCopies()
    {
        using var game = new TestGame();
        var shot = new GameObject("Shot");
        // The prefab's scale of 2 is what a reused copy must get back after the test changes it.
        shot.transform.localScale = new Vector3(2, 2, 1);
        shot.AddComponent<RecycleAfterTime>();
        var prefab = Host.MakePrefab(shot);
        var root = new GameObject("Shots").transform;
        var pools = new PoolGameObject();

        // The first copy is placed under root and activated.
        PoolBehaviour first = pools.Allocate(prefab, root);
        Assert.Equal((root, true), (first.transform.parent, first.gameObject.activeSelf));
        first.transform.localScale = Vector3.one;
        string log = Logged(() =>
        {
            // A second Recycle of the same object warns, and so does a GameObject that the pools
            // never made.
            pools.Recycle(first.gameObject);
            pools.Recycle(first.gameObject);
            pools.Recycle(new GameObject("Plain"));
        });
        Assert.False(first.gameObject.activeSelf);
        Assert.Contains("[warn] Object already was recycled", log);
        Assert.Contains("[warn] Game object do not link any pool container", log);

        game.Wait(0.5f);
        // again is the recycled first copy, reused; second has to be a new copy, since only one
        // copy was cached.
        PoolBehaviour again = pools.Allocate(prefab, root), second = pools.Allocate(prefab, root);
        Assert.Equal((first, false), (again, first == second));
        // Reuse restores the prefab's scale of 2, 2, 1 over the 1, 1, 1 set before recycling.
        Assert.Equal(new Vector3(2, 2, 1), again.transform.localScale);
        Assert.Equal(2, pools.GetAllocated(prefab).Count());
        // RecycleAfterTime gives each copy back a second after it was last enabled.
        game.Wait(0.8f);
        // Both copies were enabled after the 0.5 s wait; 0.8 s later they are still out, and 1.1 s
        // later both are back.
        Assert.True(again.gameObject.activeSelf);
        game.Wait(0.3f);
        Assert.Empty(pools.GetAllocated(prefab));
        Assert.False(again.gameObject.activeSelf || second.gameObject.activeSelf);
        // The pool's own copy of a prefab without a PoolBehaviour is a hidden template, never a shot in play.
        Assert.DoesNotContain(Host.SceneObjects, o => o.activeSelf && o.GetComponent<RecycleAfterTime>());
        // One allocation takes one of the two cached copies and RecycleAll returns it, so the
        // container counts 2 recycled again.
        pools.Allocate(prefab, root);
        pools.RecycleAll();
        Assert.Empty(pools.GetAllocated(prefab));
        Assert.Equal(2, pools.Container().Single().Value.RecycleCount());
    }

    class Counter : Service<Counter>
    {
        public int Inits;
        /// <summary>
        /// With a private constructor, the service base has to make the instance itself; Inits
        /// shows that OnServiceInit ran once.
        /// </summary>
        Counter() { }
        public override void OnServiceInit() => Inits++;
    }

    class Settings : IService
    {
        public int Inits;
        Settings() { }
        public void OnServiceInit() => Inits++;
    }

    [MonoServicePath("Services/Audio")]
    class AudioService : MonoService<AudioService> { }

    class NetService : MonoBehaviour, IService
    {
        public int Inits;
        public void OnServiceInit() => Inits++;
    }

    class Chief : Singleton<Chief> { }

    [Fact]
    public void J29_ServicesAreMadeOnceAndMonoServicesOutliveASceneLoad()
    {
        using var game = new TestGame();
        Counter counter = Counter.Instance;
        Assert.Equal((counter, 1), (Counter.Instance, counter.Inits));
        counter.Dispose();
        // Dispose clears the instance, so the next read of Instance makes a new Counter.
        Assert.NotSame(counter, Counter.Instance);
        Assert.Equal(1, ServiceProperty<Settings>.Instance.Inits);

        // Outside unit-test mode, the path attribute places the service at Services/Audio, where
        // FindPath finds it below.
        MonoServiceCreator.IsUnitTestMode = false;
        AudioService audio = AudioService.Instance;
        NetService net = MonoServiceProperty<NetService>.Instance;
        Chief boss = Chief.Instance;
        Assert.Same(audio.gameObject, Commands.FindPath("Services/Audio"));
        // A MonoBehaviour service without a path attribute gets a GameObject named after its type.
        Assert.Equal(("NetService", 1), (net.name, net.Inits));
        // A second Chief made directly, to check that only the one Chief.Instance made survives
        // the load.
        var extraBoss = new GameObject("Boss2").AddComponent<Chief>();
        SceneManager.LoadScene(0);
        // A short wait so the requested scene load runs at the end of the frame.
        game.Wait(0.05f);
        Assert.True(audio && net && boss && !extraBoss);
        Assert.Equal((audio, net, boss), (AudioService.Instance, MonoServiceProperty<NetService>.Instance, Chief.Instance));
        audio.Dispose();
        MonoServiceProperty<NetService>.Dispose();
        // Destruction by Dispose also waits for the end of the frame.
        game.Wait(0.02f);
        Assert.False(audio || net);
        AudioService newAudio = AudioService.Instance;
        Assert.NotSame(audio, newAudio);
        // Removes the parent made for the new service's path, and the Chief, so neither stays in
        // the scene.
        UnityEngine.Object.DestroyImmediate(newAudio.transform.parent.gameObject);
        UnityEngine.Object.DestroyImmediate(boss.gameObject);

        // In unit-test mode the service is made at the root with no parent, and Dispose removes it
        // at once, without a frame wait.
        MonoServiceCreator.IsUnitTestMode = true;
        try
        {
            NetService plain = MonoServiceProperty<NetService>.Instance;
            Assert.Null(plain.transform.parent);
            MonoServiceProperty<NetService>.Dispose();
            Assert.False(plain);
        }
        finally { MonoServiceCreator.IsUnitTestMode = false; }
    }

    [Fact]
    public void J29_EventsReachTheAnalyticsWithTheirParameters()
    {
        using var game = new TestGame();
        // A new name on each run, so the first LevelComplete for it is logged with first_time=1
        // and the second without it.
        string level = "L" + Guid.NewGuid().ToString("N").Substring(0, 6);
        EventBuilder sent = null, reused = null;
        string log = Logged(() =>
        {
            EventBuilder.LevelComplete(level).Send();
            EventBuilder.LevelComplete(level).Send();
            EventBuilder.Earn(50, EventBuilder.Currency.Gem).Send();
            (sent = EventBuilder.BuyItem("bomb").Price(2.5, "usd")).Send();
            reused = EventBuilder.Create("plain");
            reused.Send();
            Events.LogNameValue("ship", "select", "s2");
        });
        Assert.Contains("[analytics] level_end {level_name=" + level + ", first_time=1}\n", log);
        Assert.Contains("[analytics] level_end {level_name=" + level + "}\n", log);
        // Sending a level end marks the level as completed for Users.
        Assert.True(Users.IsCompletedLevel(level));
        Assert.Contains("[analytics] earn_virtual_currency {value=50, virtual_currency_name=gem}\n", log);
        // Price adds the currency name and puts the amount under currency.
        Assert.Contains("[analytics] item_buy {item_name=bomb, virtual_currency_name=usd, currency=2.5}\n", log);
        // A sent builder goes back to the pool, emptied, and is handed out again.
        Assert.Same(sent, reused);
        Assert.Contains("[analytics] plain\n", log);
        // LogNameValue sends "ship" as the event, with one counter for the value and one for the
        // value joined to its suffix.
        Assert.Contains("[analytics] ship {select=1, select_s2=1}\n", log);
    }

    [Fact]
    public void J29_AdsShowVideosAndFullScreenAdsAndAnswerTheGame()
    {
        using var game = new TestGame();
        bool watched = false, skipped = false, closed = false;
        string log = Logged(() =>
        {
            game.Run("call TestMenu.TestIAP");
            Ads.ShowVideo("coin", () => watched = true, () => skipped = true);
            // The full-screen ad closes after 0.5 s: it is not closed after 0.3 s and is closed
            // after 0.6 s.
            Ads.ShowFullScreen("resume", () => closed = true, 0.5f);
            game.Wait(0.3f);
            Assert.False(closed);
            game.Wait(0.3f);
        });
        // The video answers watched and not skipped, and the full-screen ad answers closed.
        Assert.Equal((true, false, true), (watched, skipped, closed));
        Assert.Contains("[ADS] admob_reward_completed (test)", log);
        Assert.Contains("[ADS] admob_reward_completed (coin)", log);
        Assert.Contains("[ADS] admob_fullscreen_completed (resume)", log);
        Assert.True(Ads.CheckHasVideo());

        // A Unity Ads video that fails to show while online (here its service has no game id) answers the skip-or-fail callback.
        var unityVideo = (IAds)Activator.CreateInstance(typeof(Ads).Assembly.GetType("Sydelio.Common.UnityVideoReward"), new object[] { null });
        bool failed = false;
        // finally calls Advertisement.Initialize whether or not Show throws, so a game id is set
        // again for the code that runs later.
        try { unityVideo.Show("coin", () => watched = false, () => failed = true); }
        finally { UnityEngine.Advertisements.Advertisement.Initialize("1234567"); }
        // watched stays true because the success callback never ran, while the failure callback
        // did.
        Assert.Equal((true, true), (watched, failed));
    }
}
