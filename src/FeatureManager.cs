/*
 * Keeps enabled Feature values in a list; AddFeature skips values already present, so each appears
 * at most once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FeatureManager : Singleton<FeatureManager>
{
	List<Feature> mFeatures = new List<Feature>();

	public void RemoveAll()
	{
		mFeatures.Clear();
	}
	public void AddFeature(Feature eFeature)
	{
		if (!HasFeature(eFeature))
			mFeatures.Add(eFeature);
	}
	public bool HasFeature(Feature eFeature)
	{
		return mFeatures.Contains(eFeature);
	}
}
