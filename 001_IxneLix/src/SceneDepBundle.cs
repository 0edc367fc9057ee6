/*
 * Describes the bundles one scene needs and expands them into a full dependency list. Init must
 * run before GetBundleList returns anything. It asks BundleDependciesMgr for each named bundle's
 * resources by type and merges them without duplicates. GetPackList instead builds lowercase
 * bundle file paths straight from the names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using IxneLix.Common.Config;
using IxneLix.Game;
using IxneLix.Resources;

public class SceneDepBundle
{
    public int sceneId;
    public string sceneBundle;
    public string furnitureBundle;
    public List<string> characterBundles = new List<string>();
    public List<string> timelineBundles = new List<string>();
    List<string> _allBundles = new List<string>();

    public void Init()
    {
        AddBundle(sceneBundle, BundleDependciesMgr.BundleType.Scene);
        AddBundle(furnitureBundle, BundleDependciesMgr.BundleType.Furniture);
        foreach (var bundle in characterBundles) {
            AddBundle(bundle, BundleDependciesMgr.BundleType.Character);
        }
        foreach (var bundle in timelineBundles) {
            AddBundle(bundle, BundleDependciesMgr.BundleType.Timeline);
        }
    }

    void AddBundle(string name, BundleDependciesMgr.BundleType type)
    {
        var bundles = BundleDependciesMgr.GetInstance().GetRes(name, type);
        AddBundle(bundles);
    }

    /// <summary>
    /// A null result adds nothing, and duplicates are skipped, so the list keeps first-seen order
    /// and calling Init again adds no repeats.
    /// </summary>
    void AddBundle(string[] list)
    {
        if(null == list) {
            return;
        }
        foreach (var bundle in list) {
            if (!_allBundles.Contains(bundle)) {
                _allBundles.Add(bundle);
            }
        }
    }

    public List<string> GetBundleList()
    {
        // Returns the internal list itself, so changes made by the caller alter this object.
        return _allBundles;
    }

    public List<string> GetPackList()
    {
        HashSet<string> fileNames = new HashSet<string>();
        fileNames.Add(string.Format("{0}/{1}.bundle", ResourcesSetting.BundleSceneFolder,sceneBundle).ToLower());
        fileNames.Add(string.Format("{0}/{1}.bundle", ResourcesSetting.BundleFurnitureFolder, furnitureBundle).ToLower());
        foreach (var bundle in characterBundles) {
            fileNames.Add(string.Format("{0}/{1}.bundle", ResourcesSetting.BundleCharacterFolder, bundle).ToLower());
        }
        foreach (var bundle in timelineBundles) {
            fileNames.Add(string.Format("{0}/{1}.bundle", ResourcesSetting.BundleTimelineFolder, bundle).ToLower());
        }
        // The HashSet removes repeated paths, but the order of the returned list is not tied to
        // the order of the fields.
        return new List<string>(fileNames);
    }
}
