/*
 * Loads the chip configuration tables from the game config manager once, when the instance is
 * constructed, and turns them into lookup tables. Chips are indexed by id, by chip type and by
 * bonus type, and each chip id is mapped to a show layer and an obstacle config; a 0/1 grid is
 * also built from the group map strings. While loading, each PBChip object from chips_definition
 * gets its properties, show_layer and destroy_priority filled in. The getters hand out those same
 * objects, so callers see the merged data. Show layers are loaded before the chip loop because
 * that loop reads them through GetLayer.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;
using Random = System.Random;

namespace IxneLix.Common.Game
{
    public class PBChipsManager : SingletonBase<PBChipsManager>
    {
        /// <summary>
        /// Running Init here means every lookup table is filled before any getter can be called on
        /// the instance.
        /// </summary>
        public PBChipsManager()
        {
            Init();
        }

        /// <summary>
        /// Keyed by chip_id. When chips_definition lists an id twice, only the first entry is kept.
        /// </summary>
        private Dictionary<uint, PBChip> _chipDefs = new Dictionary<uint, PBChip>();

        /// <summary>
        /// Each list keeps chips in the order they appear in chips_definition, which is what
        /// GetChipByType relies on.
        /// </summary>
        private Dictionary<EChipType, List<PBChip>> _chipDefByTypes = new Dictionary<EChipType, List<PBChip>>();

        /// <summary>
        /// One chip per bonus type. If several chips share a bonus type, the last one listed wins.
        /// </summary>
        private PBChip _rainbowChipDef;
        private PBChip _bombChipDef;
        private PBChip _hRocketChipDef;
        private PBChip _vRocketChipDef;
        private PBChip _kiteChipDef;

        public int[,] GroupLayerMap => _groupLayerMap;

        private List<PBChip> _chips = new List<PBChip>();

        /// <summary>
        /// Maps chip id to its display layer value. It is built in Init before the chip loop so
        /// that GetLayer can fill each chip's show_layer.
        /// </summary>
        private Dictionary<uint, int> _showLayers = new Dictionary<uint, int>();

        /// <summary>
        /// Several chip ids can point at the same PBObstaclesConfig instance.
        /// </summary>
        private Dictionary<uint, PBObstaclesConfig> _obstaclesConfigs = new Dictionary<uint, PBObstaclesConfig>();

        /// <summary>
        /// Rows follow chips_group map entries and columns follow the characters of the first
        /// entry; each cell holds 1 or 0.
        /// </summary>
        private int[,] _groupLayerMap;

        private void Init()
        {
            PBChipDefinition chipDefinition =
                AppFacade.Instance.gameConfigManager.GetXmlByName<PBChipDefinition>("chips_definition");

            PBChipPropertyDefinition chipPropertyDefinition =
                AppFacade.Instance.gameConfigManager.GetXmlByName<PBChipPropertyDefinition>("chips_property");

            PBChipShowLayers chipShowLayers =
                AppFacade.Instance.gameConfigManager.GetXmlByName<PBChipShowLayers>("chips_show");

            PBChipDestroyPrioritys chipDestroy =
                AppFacade.Instance.gameConfigManager.GetXmlByName<PBChipDestroyPrioritys>("chips_destroy");

            for (int i = 0; i < chipShowLayers.layers.Count; i++)
            {
                // Entries listed earlier get higher layers, spaced by 10. With three entries,
                // index 0 gives 3 + 27 = 30, index 1 gives 20 and index 2 gives 10. Dictionary.Add
                // throws if a chip_id appears twice in chips_show.
                var firstLayer = chipShowLayers.layers.Count - i;
                var fixlayer = firstLayer + firstLayer * 9;
                _showLayers.Add(chipShowLayers.layers[i].chip_id, fixlayer);
            }

            if (chipDefinition != null)
            {
                for (int i = 0; i < chipDefinition.chips.Count; ++i)
                {
                    var cid = chipDefinition.chips[i].chip_id;
                    // Later entries with an already-seen id skip all indexing and enrichment. They
                    // still reach the bonus switch below.
                    if (!_chipDefs.ContainsKey(cid))
                    {
                        PBChip chip = chipDefinition.chips[i];
                        _chipDefs.Add(cid, chip);

                        _chips.Add(chip);

                        if (!_chipDefByTypes.ContainsKey(chip.chip_type))
                        {
                            _chipDefByTypes.Add(chip.chip_type, new List<PBChip>());
                        }

                        _chipDefByTypes[chip.chip_type].Add(chip);

                        // The first property entry with a matching chip_id is attached. A chip
                        // with no match keeps its properties value unchanged.
                        for (int j = 0; j < chipPropertyDefinition.properties.Count; j++)
                        {
                            if (cid == chipPropertyDefinition.properties[j].chip_id)
                            {
                                chip.properties = chipPropertyDefinition.properties[j];
                                break;
                            }
                        }

                        // Chips not listed in chips_show get layer 0.
                        chip.show_layer = (uint) GetLayer(cid);

                        // The priority is the 1-based position in chips_destroy, so the first
                        // listed chip gets 1. Chips not listed keep their existing
                        // destroy_priority.
                        for (int j = 0; j < chipDestroy.prioritys.Count; j++)
                        {
                            if (cid == chipDestroy.prioritys[j].chip_id)
                            {
                                chip.destroy_priority = (uint) (j + 1);
                                break;
                            }
                        }
                    }


                    // This runs for every entry, duplicates included. Bonus_None and other values
                    // leave all five fields untouched.
                    switch (chipDefinition.chips[i].bonus_type)
                    {
                        case EBonusType.Bonus_Rainbow:
                            _rainbowChipDef = chipDefinition.chips[i];
                            break;
                        case EBonusType.Bonus_Bomb:
                            _bombChipDef = chipDefinition.chips[i];
                            break;
                        case EBonusType.Bonus_HRocket:
                            _hRocketChipDef = chipDefinition.chips[i];
                            break;
                        case EBonusType.Bonus_VRocket:
                            _vRocketChipDef = chipDefinition.chips[i];
                            break;
                        case EBonusType.Bonus_Kite:
                            _kiteChipDef = chipDefinition.chips[i];
                            break;
                    }
                }
            }

            PBChipGroupMap chipGroupMap =
                AppFacade.Instance.gameConfigManager.GetXmlByName<PBChipGroupMap>("chips_group");

            // The column count comes from map[0], so the map needs at least one row and every row
            // must be at least as long as the first.
            _groupLayerMap = new int[chipGroupMap.map.Count, chipGroupMap.map[0].Length];

            for (int i = 0; i < _groupLayerMap.GetLength(0); i++)
            {
                for (int j = 0; j < _groupLayerMap.GetLength(1); j++)
                {
                    // Only the character '1' counts as set. Any other character, such as '0' or a
                    // space, becomes 0.
                    _groupLayerMap[i, j] = chipGroupMap.map[i][j] == '1' ? 1 : 0;
                }
            }

            PBObstaclesConfigs obstaclesConfigs =
                AppFacade.Instance.gameConfigManager.GetXmlByName<PBObstaclesConfigs>("obstacles_config");

            for (int i = 0; i < obstaclesConfigs.configs.Count; i++)
            {
                PBObstaclesConfig obstaclesConfig = obstaclesConfigs.configs[i];
                for (int j = 0; j < obstaclesConfig.chip_ids.Count; j++)
                {
                    uint chipId = obstaclesConfig.chip_ids[j];
                    // A chip id listed by two configs keeps the first config; the second is only
                    // logged as an error.
                    if (!_obstaclesConfigs.ContainsKey(chipId))
                    {
                        _obstaclesConfigs.Add(chipId, obstaclesConfig);
                    }
                    else
                    {
                        Debug.LogError("ObstaclesConfig Has ChipId:" + chipId);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the internal list itself, in definition order without duplicate ids, so changes
        /// to it change the manager's data.
        /// </summary>
        public List<PBChip> GetChips()
        {
            return _chips;
        }

        public PBChip GetChipData(uint chipId)
        {
            PBChip cd = null;
            if (_chipDefs.TryGetValue(chipId, out cd))
            {
                return cd;
            }

            return null;
        }

        /// <summary>
        /// Gives the first chip of that type in definition order, or null when no chip has the
        /// type.
        /// </summary>
        public PBChip GetChipByType(EChipType chipType)
        {
            if (_chipDefByTypes.ContainsKey(chipType))
            {
                return _chipDefByTypes[chipType][0];
            }

            return null;
        }

        /// <summary>
        /// Returns the shared internal list, not a copy, or null for an unused type.
        /// </summary>
        public List<PBChip> GetChipsByType(EChipType chipType)
        {
            return _chipDefByTypes.ContainsKey(chipType) ? _chipDefByTypes[chipType] : null;
        }

        /// <summary>
        /// Returns null for Bonus_None, for any other unlisted value, and for a bonus type that no
        /// chip defined.
        /// </summary>
        public PBChip GetChipData(EBonusType bonusType)
        {
            switch (bonusType)
            {
                case EBonusType.Bonus_Rainbow:
                    return _rainbowChipDef;
                case EBonusType.Bonus_Bomb:
                    return _bombChipDef;
                case EBonusType.Bonus_HRocket:
                    return _hRocketChipDef;
                case EBonusType.Bonus_VRocket:
                    return _vRocketChipDef;
                case EBonusType.Bonus_Kite:
                    return _kiteChipDef;
            }

            return null;
        }

        /// <summary>
        /// A chip counts as a bonus when its bonus_type is anything but Bonus_None. The id must be
        /// defined, because the looked-up chip is read directly.
        /// </summary>
        public bool IsBonus(uint chipId)
        {
            PBChip chip = GetChipData(chipId);

            return chip.bonus_type != EBonusType.Bonus_None;
        }

        /// <summary>
        /// Returns 0 for ids missing from chips_show. Listed ids always map to a positive multiple
        /// of 10.
        /// </summary>
        public int GetLayer(uint chipId)
        {
            int layer = 0;
            if (_showLayers.TryGetValue(chipId, out layer))
            {
                return layer;
            }

            return layer;
        }

        /// <summary>
        /// Returns null when no obstacles config lists this chip id.
        /// </summary>
        public PBObstaclesConfig GetObstaclesConfig(uint chipId)
        {
            PBObstaclesConfig PBObstaclesConfig;
            if (_obstaclesConfigs.TryGetValue(chipId, out PBObstaclesConfig))
            {
                return PBObstaclesConfig;
            }

            return null;
        }
    }
}
