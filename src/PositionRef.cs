/*
 * Holds a point relative to a level's transform together with the level's name. It can also read
 * the point and name back from a JSON string.
 */
using UnityEngine;
using SimpleJSON;

public class PositionRef
{
	public Vector3 localPosition;
	public LevelBase levelRef;
	public string levelName;
	
	public PositionRef()
	{
		
	}
	
	/// <summary>
	/// Stores pos unchanged, so pos must already be relative to currentLevel; RecordGlobalPos
	/// converts a world point instead.
	/// </summary>
	public PositionRef(Vector3 pos, LevelBase currentLevel)
	{
		localPosition = pos;
		levelRef = currentLevel;
		levelName = levelRef.name;
	}
	
	/// <summary>
	/// Sets no levelRef, so GetLocalPosition needs one assigned first.
	/// </summary>
	public PositionRef(string str)
	{
		JSONNode node = JSON.Parse(str);
		localPosition = new Vector3(node["position"]["x"].AsFloat, node["position"]["y"].AsFloat, node["position"]["z"].AsFloat);
		levelName = node["level"].Value;
	}
	
	public void RecordGlobalPos(Vector3 pos, LevelBase currentLevel)
	{
		localPosition = currentLevel.transform.InverseTransformPoint(pos);
		levelRef = currentLevel;
		levelName = levelRef.name;
	}
	
	/// <summary>
	/// Converts the stored level-relative point to world space through levelRef's transform.
	/// </summary>
	public Vector3 GetLocalPosition()
	{
		return levelRef.transform.TransformPoint(localPosition);
	}
	
	public Vector3 GetGlobalPosition()
	{
		return localPosition;
	}
	
	public string ToString()
	{
		// For example, (1,2,3) in level L1 gives {position:{x:1,y:2,z:3}, level:L1}.
		return "{position:{x:"+localPosition.x+",y:"+localPosition.y+",z:"+localPosition.z+"}, level:"+levelName+"}";
	}
}
