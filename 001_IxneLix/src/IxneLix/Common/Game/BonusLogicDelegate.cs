/*
 * Relays bonus-related game events from the logic that detects them to whatever subscribers
 * attach, through one public event per occurrence and one Raise method per event. Each Raise
 * method forwards its arguments unchanged to the matching event and does nothing when no handler
 * is attached, so callers never need to check for subscribers themselves. Handlers run
 * synchronously inside the Raise call, in the order they subscribed, so their work finishes before
 * the raising code continues. The class keeps no state besides the handler lists of its events.
 */
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class BonusLogicDelegate : SingletonDestroyOnLoad<BonusLogicDelegate>
    {
        /// <summary>
        /// The constructor sets nothing; every event starts with no handlers, so each Raise call is
        /// a no-op until something subscribes.
        /// </summary>
        public BonusLogicDelegate()
        {

        }

        /// <summary>
        /// Events use the field-like syntax, so only this class can invoke them; outside code can
        /// only add or remove handlers, which is why each event has a public Raise method below.
        /// </summary>
        public event BonusBombFire OnBonusBombFire;
        public event BonusBombAffectEdgeEffect OnBonusBombAffectEdgeEffect;
        public event BonusRainbowFireWithBonus OnBonusRainbowFireWithBonus;
        public event BonusBombFireEffect OnBonusBombFireEffect;
        public event BonusRainbowFire OnBonusRainbowFire;
        public event BonusRainbowLightning OnBonusRainbowLightning;
        /// <summary>
        /// The only event whose name lacks the Bonus prefix; it is raised by
        /// RaiseBonusRainbowLightningWithBonus, so the event and its method have different names
        /// when searching.
        /// </summary>
        public event RainbowLightningWithBonus OnRainbowLightningWithBonus;
        public event BonusRainbowEndEffect OnBonusRainbowEndEffect;
        public event BonusRainbowEndEffectWithBonus OnBonusRainbowEndEffectWithBonus;
        public event BonusKiteFire OnBonusKiteFire;
        public event BonusKiteFireWithBonus OnBonusKiteFireWithBonus;
        public event BonusKiteFireEnd OnBonusKiteFireEnd;
        public event BonusKiteFly OnBonusKiteFly;
        public event BonusKiteAffectEdgeEffect OnBonusKiteAffectEdgeEffect;
        public event BonusKiteEndEffect OnBonusKiteEndEffect;
        public event BonusKiteEndEffectWithBonus OnBonusKiteEndEffectWithBonus;
        /// <summary>
        /// The horizontal and vertical rocket members use the HRoket and VRoket spellings in both
        /// event and method names, while the combined rocket events below spell Rocket.
        /// </summary>
        public event BonusHRoketFire OnBonusHRoketFire;
        public event BonusHRoketEffect OnBonusHRoketEffect;
        public event BonusVRoketFire OnBonusVRoketFire;
        public event BonusVRoketEffect OnBonusVRoketEffect;
        public event BonusRocketRocketFire OnBonusRocketRocketFire;
        public event BonusRocketMissileSpawn OnBonusRocketMissileSpawn;

        /// <summary>
        /// The rainbow-with-rainbow combination is split into three events, combine, fire and fire
        /// end, each with its own Raise method.
        /// </summary>
        public event BonusRainbowRainbowCombine OnBonusRainbowRainbowCombine;
        public event BonusRainbowRainbowFire OnBonusRainbowRainbowFire;
        public event BonusRainbowRainbowFireEnd OnBonusRainbowRainbowFireEnd;
        public event BonusRainbowTargetFire OnBonusRainbowTargetFire;

        public event BonusBombRocketFire OnBonusBombRocketFire;

        /// <summary>
        /// isBig is passed through untouched; this class does not decide bomb size, it only reports
        /// it.
        /// </summary>
        public void RaiseBonusBombFire(ICell cell, ICell[] affectCells, bool isBig)
        {
            // With no subscribers the event field is null, and invoking it directly would throw
            // NullReferenceException; this test turns that case into a no-op.
            if (OnBonusBombFire != null)
            {
                // Invoking the multicast delegate calls every attached handler in turn; if one
                // throws, later handlers are skipped and the exception reaches the caller of the
                // Raise method.
                OnBonusBombFire(cell, affectCells, isBig);
            }
        }

        public void RaiseBonusBombAffectEdgeEffect(ICell cell, ICell bombCell)
        {
            if (OnBonusBombAffectEdgeEffect != null)
            {
                OnBonusBombAffectEdgeEffect(cell, bombCell);
            }
        }

        public void RaiseBonusBombFireEffect(ICell cell, ICell[] affectCells)
        {
            if (OnBonusBombFireEffect != null)
            {
                OnBonusBombFireEffect(cell, affectCells);
            }
        }

        public void RaiseBonusRainbowFire(ICell cell, ICell[] affectCells)
        {
            if (OnBonusRainbowFire != null)
            {
                OnBonusRainbowFire(cell, affectCells);
            }
        }

        /// <summary>
        /// Unlike the plain rainbow fire, this carries no affected-cell array, only the rainbow
        /// cell and the cell it fires with.
        /// </summary>
        public void RaiseBonusRainbowFireWithBonus(ICell rainbowCell, ICell fireCell)
        {
            if (OnBonusRainbowFireWithBonus != null)
            {
                OnBonusRainbowFireWithBonus(rainbowCell, fireCell);
            }
        }
        /// <summary>
        /// animFrame travels with the lightning and end-effect events for subscribers to use; this
        /// class does not read or change it.
        /// </summary>
        public void RaiseBonusRainbowLightning(ICell cell, ICell targetCell, int animFrame)
        {
            if (OnBonusRainbowLightning != null)
            {
                OnBonusRainbowLightning(cell, targetCell, animFrame);
            }
        }

        /// <summary>
        /// Raises OnRainbowLightningWithBonus, forwarding bonusType as the fifth argument so
        /// subscribers know which bonus type is involved.
        /// </summary>
        public void RaiseBonusRainbowLightningWithBonus(ICell rainbowCell, ICell fireCell, ICell targetCell, int animFrame, EBonusType bonusType)
        {
            if (OnRainbowLightningWithBonus != null)
            {
                OnRainbowLightningWithBonus(rainbowCell, fireCell, targetCell, animFrame, bonusType);
            }
        }

        public void RaiseBonusRainbowEndEffect(ICell cell, ICell[] affectCells, int animFrame)
        {
            if (OnBonusRainbowEndEffect != null)
            {
                OnBonusRainbowEndEffect(cell, affectCells, animFrame);
            }
        }

        public void RaiseBonusRainbowEndEffectWithBonus(ICell rainbowCell, ICell fireCell, ICell[] affectCells, int animFrame)
        {
            if (OnBonusRainbowEndEffectWithBonus != null)
            {
                OnBonusRainbowEndEffectWithBonus(rainbowCell, fireCell, affectCells, animFrame);
            }
        }

        public void RaiseBonusKiteFire(ICell cell)
        {
            if (OnBonusKiteFire != null)
            {
                OnBonusKiteFire(cell);
            }
        }

        public void RaiseBonusKiteFireWithBonus(ICell cell, ICell bonusCell, eFlyKiteType flyKiteType)
        {
            if (OnBonusKiteFireWithBonus != null)
            {
                OnBonusKiteFireWithBonus(cell, bonusCell, flyKiteType);
            }
        }

        public void RaiseBonusKiteFireEnd(ICell cell)
        {
            if (OnBonusKiteFireEnd != null)
            {
                OnBonusKiteFireEnd(cell);
            }
        }

        /// <summary>
        /// triggerByRainbow defaults to false, so callers that omit it report the flight as not
        /// rainbow-triggered; vectors is passed as the same array reference, so a subscriber that
        /// edits it changes the caller's array.
        /// </summary>
        public void RaiseBonusKiteFly(ICell cell, ICell targetCell, int beginFrame, int flyFrame, eFlyKiteType flyKiteType, Vector3[] vectors, bool triggerByRainbow = false)
        {
            if (OnBonusKiteFly != null)
            {
                OnBonusKiteFly(cell, targetCell, beginFrame, flyFrame, flyKiteType, vectors, triggerByRainbow);
            }
        }

        public void RaiseBonusKiteAffectEdgeEffect(ICell cell, ICell kiteCell)
        {
            if (OnBonusKiteAffectEdgeEffect != null)
            {
                OnBonusKiteAffectEdgeEffect(cell, kiteCell);
            }
        }

        public void RaiseBonusKiteEndEffect(ICell cell, ICell targetCell)
        {
            if (OnBonusKiteEndEffect != null)
            {
                OnBonusKiteEndEffect(cell, targetCell);
            }
        }

        public void RaiseBonusKiteEndEffectWithBonus(ICell cell, ICell targetCell, EBonusType bonusType)
        {
            if (OnBonusKiteEndEffectWithBonus != null)
            {
                OnBonusKiteEndEffectWithBonus(cell, targetCell, bonusType);
            }
        }

        public void RaiseBonusHRoketFire(ICell cell)
        {
            if (OnBonusHRoketFire != null)
            {
                OnBonusHRoketFire(cell);
            }
        }

        /// <summary>
        /// The rocket effect events take a board Position instead of a cell, unlike the rocket fire
        /// events beside them.
        /// </summary>
        public void RaiseBonusHRoketEffect(Position pos)
        {
            if (OnBonusHRoketEffect != null)
            {
                OnBonusHRoketEffect(pos);
            }
        }

        public void RaiseBonusVRoketFire(ICell cell)
        {
            if (OnBonusVRoketFire != null)
            {
                OnBonusVRoketFire(cell);
            }
        }

        public void RaiseBonusVRoketEffect(Position pos)
        {
            if (OnBonusVRoketEffect != null)
            {
                OnBonusVRoketEffect(pos);
            }
        }

        public void RaiseBonusRocketRocketFire(ICell cell1, ICell cell2)
        {
            if (OnBonusRocketRocketFire != null)
            {
                OnBonusRocketRocketFire(cell1, cell2);
            }
        }

        /// <summary>
        /// rocketType is a plain string forwarded without any check; its meaning is left to
        /// subscribers.
        /// </summary>
        public void RaiseBonusRocketMissileSpawn(Position startPos, RocketMissile rocketMissile, string rocketType)
        {
            if (OnBonusRocketMissileSpawn != null)
            {
                OnBonusRocketMissileSpawn(startPos, rocketMissile, rocketType);
            }
        }

        public void RaiseBonusRainbowRainbowCombine(ICell cell0, ICell cell1)
        {
            if (OnBonusRainbowRainbowCombine != null)
            {
                OnBonusRainbowRainbowCombine(cell0, cell1);
            }
        }

        /// <summary>
        /// Fire and fire-end carry each cell's chip alongside the cell, so subscribers receive both
        /// chips of the pair.
        /// </summary>
        public void RaiseBonusRainbowRainbowFire(ICell cell0, ICellChip chip0, ICell cell1, ICellChip chip1)
        {
            if (OnBonusRainbowRainbowFire != null)
            {
                OnBonusRainbowRainbowFire(cell0, chip0, cell1, chip1);
            }
        }

        public void RaiseBonusRainbowRainbowFireEnd(ICell cell0, ICellChip chip0, ICell cell1, ICellChip chip1)
        {
            if (OnBonusRainbowRainbowFireEnd != null)
            {
                OnBonusRainbowRainbowFireEnd(cell0, chip0, cell1, chip1);
            }
        }

        /// <summary>
        /// This is the only Raise method taking the concrete Cell type instead of ICell, so a
        /// caller holding just an ICell needs a Cell to use it.
        /// </summary>
        public void RaiseBonusRainbowTargetFire(Cell targetCell)
        {
            if (OnBonusRainbowTargetFire != null)
            {
                OnBonusRainbowTargetFire(targetCell);
            }
        }

        public void RaiseBonusBombRocketFire(ICell cell)
        {
            if (OnBonusBombRocketFire != null)
            {
                OnBonusBombRocketFire(cell);
            }
        }
    }
}
