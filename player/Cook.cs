using UnityEngine;
using static Host.Scene;

namespace Host
{
    /// <summary>
    /// The kitchen prefab "Thema/Cook" that GameMgr.SpawnCook instantiates: the host woman, the result
    /// display and the seven themes' kitchens (each built in Kitchens/), and the prefabs those kitchens load.
    /// </summary>
    public static class Cook
    {
        public static void Register()
        {
            Prefab("Thema/Cook", () =>
            {
                GameObject cook = Obj("Cook");
                GameObject woman = Obj("Woman_Set", cook, 0, 0, 3);
                Add<Woman>(woman);
                AnimationClip Idle(string n) => Clip(n, 2f);
                Add<Animator>(woman, ("runtimeAnimatorController", new AnimatorController()
                    .State("good", Idle("woman_good"), a => a.GetBool("isGood"))
                    .State("fail", Idle("woman_fail"), a => a.GetBool("isFail"))
                    .State("talk", Idle("woman_talk"), a => a.GetBool("isTalk"))
                    .State("idle", Idle("woman_idle"))));
                // The result display, new with every lesson and timed test: the star display plays the
                // chosen clip when it is shown, and holds its last frame.
                GameObject result = Obj("GameResult", cook);
                var res = Add<GameResult>(result);
                GameObject star = Obj("Star", result, active: false);
                Set(res, "objStar", star);
                Set(res, "anim", Add<Animation>(star));
                AnimationClip Stars(int n) { AnimationClip c = Clip("Star" + n, 1f); c.wrapMode = WrapMode.ClampForever; return c; }
                Set(res, "arrAniClip", Arr(Stars(1), Stars(2), Stars(3), Stars(4), Stars(5)));
                // The floor under every kitchen: a dropped prop goes back, or away, by its tag.
                GameObject floor = Obj("Floor", cook, 0, -0.5f, 0);
                Box(floor, 200f, 0.2f, 200f, trigger: true);
                Add<RespawnZone>(floor);
                PrepKitchen.Build(cook);
                JuiceKitchen.Build(cook);
                SandwichKitchen.Build(cook);
                RamenKitchen.Build(cook);
                SteakKitchen.Build(cook);
                return cook;
            });
            PrepKitchen.Prefabs();
            JuiceKitchen.Prefabs();
            SandwichKitchen.Prefabs();
            RamenKitchen.Prefabs();
            SteakKitchen.Prefabs();
        }
    }
}
