/*
 * Keeps pools of inactive level sections loaded from Resources and chains them end to end to build
 * an endless run. MakeLevelPool must run before GenerateNextSection, which reads the allSections
 * map that MakeLevelPool fills. Reset disposes the pooled sections and clears the pools, so the
 * next MakeLevelPool loads them again. GenerateNextSection chooses the next section type from the
 * last type and a count of endless picks, and retries until SectionOrderLogic accepts a candidate.
 * PositionSection then snaps that section's FloorLocation onto the previous section's
 * SpawnLocation.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using com.draritec.lib;

public class EndlessLevelManager{

	/// <summary>
	/// Only the first constructor call sets this; later instances leave it pointing at the first.
	/// </summary>
	public static EndlessLevelManager inst;
	public GameObject lastSpawned {
		get;
		set;
	}
	/// <summary>
	/// A name in two lists, such as E_flatJumps, gets a separate instance in each pool.
	/// </summary>
	private List<string> endlessLevelNames;
	private List<string> fastEndlessSectionNames;
	private List<string> fastFeatureNames;
	private List<string> featureSectionNames;
	private List<string> slowingSectionNames;
	private List<string> spacerNames;
	
	private List<GameObject> newEndlessSections;
	private List<GameObject> slowingSections;
	private List<GameObject> fastEndlessSections;
	private List<GameObject> fastFeatureSections;
	private List<GameObject> featureSections;
	private List<GameObject> spacerSections;
	
	public GameObject startSection;
	
	/// <summary>
	/// Maps each section type to its pool. MakeLevelPool rebuilds it and Reset sets it to null, so
	/// GenerateNextSection needs a MakeLevelPool after any Reset.
	/// </summary>
	Dictionary<SectionType, List<GameObject>> allSections;
	/// <summary>
	/// Counts endless and fast endless picks since the last feature. When it reaches 2, the pick
	/// after a spacer or slowing section is a feature and the count restarts at 0.
	/// </summary>
	int featureCount;
	bool lastSpawnedWasSpacer;
	
	enum SectionType{
		feature,
		fastFeature,
		fastEndless,
		spacer,
		slowing,
		endless
	}
	
	/// <summary>
	/// Holds the type of the last accepted pick. It defaults to feature, the first enum member, so
	/// the first section after the start is a spacer. Reset clears neither this nor featureCount.
	/// </summary>
	SectionType lastSectionType;
	
	public EndlessLevelManager () {
		if (inst == null) {
			inst = this;
		}
	}
	
	public void Reset() {
		// Kills every running tween without completing it, before the sections are disposed.
		DOTween.KillAll(false);
		if(startSection != null){
			startSection.GetComponent<LevelBase>().Dispose();
			startSection = null;
		}
		if (newEndlessSections != null) {
			for (int i = 0; i < newEndlessSections.Count; i++) {
				newEndlessSections[i].GetComponent<LevelBase>().Dispose();
			}
		}
		
		if (fastEndlessSections != null) {
			for (int i = 0; i < fastEndlessSections.Count; i++) {
				fastEndlessSections[i].GetComponent<LevelBase>().Dispose();
			}
		}
		
		if (fastFeatureSections != null) {
			for (int i = 0; i < fastFeatureSections.Count; i++) {
				fastFeatureSections[i].GetComponent<LevelBase>().Dispose();
			}
		}
		
		if (featureSections != null) {
			for (int i = 0; i < featureSections.Count; i++) {
				featureSections[i].GetComponent<LevelBase>().Dispose();
			}			
		}
		
		if (slowingSections != null) {
			for (int i = 0; i < slowingSections.Count; i++) {
				slowingSections[i].GetComponent<LevelBase>().Dispose();
			}	
		}
		
		if (spacerSections != null) {
			for (int i = 0; i < spacerSections.Count; i++) {
				spacerSections[i].GetComponent<LevelBase>().Dispose();
			}	
		}
		
		// Nulling the name lists as well as the pools makes the next MakeLevelPool reload every
		// pool.
		spacerSections = null;
		spacerNames = null;
		
		slowingSections = null;
		slowingSectionNames = null;
		
		featureSections = null;
		
		fastEndlessSections = null;
		fastFeatureSections = null;
		
		fastEndlessSectionNames = null;
		fastFeatureNames = null;
		featureSectionNames = null;
		endlessLevelNames = null;
		
		newEndlessSections = null;
		allSections = null;
	}
	
	public void MakeLevelPool(){
		if(startSection == null){
			// The start section loads from the Resources root, not from endlessmode, and is kept
			// until Reset.
			startSection = Object.Instantiate(Resources.Load("N_startSection")) as GameObject;
		}
		if (newEndlessSections == null) {
			endlessLevelNames = new List<string>{
				"E_deadlyRuins_endless",
				"E_flatJumps",
				"E_movingPlatforms",
				"E_smallSlopeJump",
				"E_splitRoute",
				"E_wedges_endless",
				"E_boostSection",
				"E_flyOver",
				"E_uphillTechnical",
				"E_flySplit",
				"E_boostHigh",
				"E_missilesPlatforms"
			};
			
			newEndlessSections = new List<GameObject>();
			
			for (int i = 0; i < endlessLevelNames.Count; i++) {
				GameObject section = Object.Instantiate(Resources.Load("endlessmode/" + endlessLevelNames[i]))as GameObject;
				newEndlessSections.Add(section);
				section.SetActive(false);
			}
		}
		
		if(spacerNames == null){
			spacerNames = new List<string>{
				"E_deadlydashmini",
				"E_deadlydashminiL2",
				"E_flatJumps",
				"E_flatStart"
			};		
			spacerSections = new List<GameObject>();
			
			for (int i = 0; i < spacerNames.Count; i++) {
				GameObject section = Object.Instantiate(Resources.Load("endlessmode/" + spacerNames[i])) as GameObject;
				spacerSections.Add(section);
				section.SetActive(false);
			}
		}
		
		if(fastEndlessSectionNames == null){
			fastEndlessSectionNames = new List<string>{
                "E_boostHigh",
                "E_boostSection",
                "E_skiSlopeBasic",
				"E_skiSlopeDanger",
				"E_level2Roller"
            };	
			fastEndlessSections = new List<GameObject>();
			
			for (int i = 0; i < fastEndlessSectionNames.Count; i++) {
				GameObject section = Object.Instantiate(Resources.Load("endlessmode/" + fastEndlessSectionNames[i])) as GameObject;
				fastEndlessSections.Add(section);
				section.SetActive(false);
			}
		}
		
		if(fastFeatureNames == null){
			fastFeatureNames = new List<string>{
				"E_level2Roller",
				"E_deadlydash2Hard",
				"E_Section9"
			};	
			fastFeatureSections = new List<GameObject>();
			
			for (int i = 0; i < fastFeatureNames.Count; i++) {
				GameObject section = Object.Instantiate(Resources.Load("endlessmode/" + fastFeatureNames[i])) as GameObject;
				fastFeatureSections.Add(section);
				section.SetActive(false);
			}
		}
		
		if(slowingSectionNames == null){
			slowingSectionNames = new List<string>{
				"E_uphillTechnical",
				"E_deadlydash2Hard"
			};
			slowingSections = new List<GameObject>();
			
			for (int i = 0; i < slowingSectionNames.Count; i++) {
				GameObject section = Object.Instantiate(Resources.Load("endlessmode/" + slowingSectionNames[i])) as GameObject;
				slowingSections.Add(section);
				section.SetActive(false);
			}
		}
		
		if(featureSectionNames == null){
			featureSectionNames = new List<string>{
				"E_jordan_section",
				"E_deadlydash4",
				"E_deadlydashLevel3",
				"E_flying-level3-a",
				"E_flying-level3-b",
				"E_flying-missles_b",
				"E_level2transition",
				"E_Section11"
			};
			
			featureSections = new List<GameObject>();
			
			for (int i = 0; i < featureSectionNames.Count; i++) {
				GameObject section = Object.Instantiate(Resources.Load("endlessmode/" + featureSectionNames[i])) as GameObject;
				featureSections.Add(section);
				section.SetActive(false);
			}
		}
		
		allSections = new Dictionary<SectionType, List<GameObject>>();
		allSections[SectionType.endless] = newEndlessSections;
		allSections[SectionType.fastEndless] = fastEndlessSections;
		allSections[SectionType.fastFeature] = fastFeatureSections;
		allSections[SectionType.feature] = featureSections;
		allSections[SectionType.slowing] = slowingSections;
		allSections[SectionType.spacer] = spacerSections;
		
	}
	
	public void PositionSection(GameObject prevSection, GameObject newSection) {
		newSection.SetActive(true);
		
		if (prevSection == null) {
			newSection.transform.position = Vector3.zero;			
		}
		
		else {
			// With the root at the origin, FloorLocation's world position equals its offset, so
			// the subtraction below lands FloorLocation on SpawnLocation. For example,
			// SpawnLocation (50, 2, 0) and offset (-3, 1, 0) give a root at (53, 1, 0).
			newSection.transform.position = Vector3.zero;
			GameObject floorLoc = newSection.transform.Find("FloorLocation").gameObject;
			GameObject endLoc = prevSection.transform.Find("SpawnLocation").gameObject;
			Vector3 loc = endLoc.transform.position;
			
			EndlessSectionData ESD = newSection.GetComponent<EndlessSectionData>();
			if(ESD != null){
				// The random tilt about z is applied before the offset is read, so the offset
				// includes the tilt. Rotate adds to the section's current rotation.
				newSection.transform.Rotate(Vector3.forward, Random.Range(ESD.minAngle, ESD.maxAngle));
			}
			
			newSection.transform.position = loc - floorLoc.transform.position;
		}
		
		newSection.GetComponent<LevelBase>().ResetItems();
		
		// A section with no SpawnTrigger child makes this line throw.
		Game.inst.currentSpawnTrigger = newSection.transform.FindChild("SpawnTrigger").gameObject;
		lastSpawned = newSection;
	}
	
	
	public GameObject GenerateNextSection(GameObject prevSection = null, bool updatePosition = true){
		
		GameObject nextSection = null;
		// A null or destroyed previous section returns the start section. Passing updatePosition
		// as false skips both activation and placement.
		if(!prevSection){
			nextSection = startSection;
		}
		else {
			// A rejected pick is taken again from the same type and count
			SectionType typeBefore = lastSectionType;
			int featureCountBefore = featureCount;
			// nextSection starts as null, which SectionOrderLogic rejects, so at least one pick
			// always runs, and the loop ends only when a candidate is accepted.
			while(!SectionOrderLogic(prevSection, nextSection)){
				lastSectionType = typeBefore;
				featureCount = featureCountBefore;
				switch(lastSectionType){
					case SectionType.spacer:
					case SectionType.slowing:
						// Traced from the defaults, the order is spacer, endless (count 1),
						// spacer, endless (count 2), spacer, then a feature with the count back at
						// 0. A fast type is followed by a slowing section instead of a spacer.
						if(featureCount == 2){
							featureCount = 0;
							lastSectionType = Random.value > 0.5f ? SectionType.feature : SectionType.fastFeature;
							nextSection = GetRandomElement(allSections[lastSectionType]);
						}
						else{
							featureCount ++;
							// This picks endless about 80% of the time and fast endless about 20%;
							// the feature choice above is an even split.
							lastSectionType = Random.value > 0.2f ? SectionType.endless : SectionType.fastEndless;
							nextSection = GetRandomElement(allSections[lastSectionType]);
						}
					break;
					case SectionType.feature:
					case SectionType.endless:
						lastSectionType = SectionType.spacer;
						nextSection = GetRandomElement(allSections[lastSectionType]);
					break;
					case SectionType.fastFeature:
					case SectionType.fastEndless:
						lastSectionType = SectionType.slowing;
						nextSection = GetRandomElement(allSections[lastSectionType]);
					break;
				}
			}
		}
		
		if(updatePosition){
			PositionSection(prevSection, nextSection);
		}
		return nextSection;
	}
	
	GameObject GetRandomElement(List<GameObject> list){
		// The int overload of Random.Range excludes the max, so the index runs from 0 to Count -
		// 1, and an empty pool makes the lookup throw.
		int index = Random.Range(0, list.Count);
		return list[index];
	}

	bool SectionOrderLogic(GameObject prevSection, GameObject nextSection){
		if(prevSection == null) return true;
		if(nextSection == null) return false;
		// Rejects the section that was just placed, since reusing it would move it away from where
		// it was attached.
		if(nextSection == prevSection) return false;
		//Ok now if the next section is on the screen don't spawn it
		Vector3 nextPos = CamScript.inst.camera.WorldToViewportPoint(nextSection.FindChild("SpawnLocation").transform.position);
		Debug.Log(nextPos);
		// Viewport x from 0 to 1 is on screen. The -1 to 1 band also rejects a candidate whose
		// SpawnLocation is up to one screen width left of the view.
		if(nextPos.x > -1f && nextPos.x < 1f)
			return false;
		
		lastSpawnedWasSpacer = !lastSpawnedWasSpacer;
		return true;
	}
}
