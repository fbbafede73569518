/*
 * Parses JSON with a "data" array into PositionRef entries and groups them by levelName for lookup
 * by section. The first instance built becomes the shared inst. parseData must run before
 * GetPositionsForSection; until then the dictionary is null and lookups throw. Unknown sections
 * return null.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class SectionData
{			
    public Dictionary<string, List<PositionRef>> sectionDataLookup;

    private string rawData = "{\"data\":[]}";


		
    public static SectionData inst;

    public SectionData()
    {
        if (inst == null)
        {
            inst = this;
        }
    }


		
    public void parseData()
    {
        JSONNode node = JSON.Parse(rawData);
        JSONArray dataList = node["data"].AsArray;
        List<PositionRef> positions = new List<PositionRef>();
        
        for (int i = 0; i < dataList.Count; i++)
        {
            JSONNode dataNode = dataList[i];            
            // Each array element is turned back into JSON text and passed to the PositionRef
            // constructor.
            positions.Add(new PositionRef(dataNode.ToString()));
        }


        sectionDataLookup = new Dictionary<string, List<PositionRef>>();
        for (int i = 0; i < positions.Count; i++)
        {
            
            if (!sectionDataLookup.ContainsKey(positions[i].levelName))
            {
                sectionDataLookup.Add(positions[i].levelName, new List<PositionRef>());
            }            
            // Entries with the same levelName are appended in array order.
            sectionDataLookup[positions[i].levelName].Add(positions[i]);
        }
    }		
    
    
    
    public List<PositionRef> GetPositionsForSection(string section)
    {
        if (sectionDataLookup.ContainsKey(section))
        {
            return sectionDataLookup[section];
        }
        
        return null;
    }
    
    
}
