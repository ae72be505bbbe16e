/*
 * Loads the XML text asset at "Levels/<number>" from Resources and deserializes it into a
 * SurvivalLevel.
 */
using UnityEngine;
using System.IO;

using System.Xml.Serialization;

public class LevelsContainer
{

    
    
    static public SurvivalLevel getLevel( int levelNumber){
        XmlSerializer serializer = new XmlSerializer(typeof(SurvivalLevel));
        // Resources.Load returns null for a missing asset, so every wave number requested needs a
        // matching file, or the next line throws.
        TextAsset xmlDoc = Resources.Load("Levels/" + levelNumber, typeof(TextAsset)) as TextAsset;
		MemoryStream docStream = new MemoryStream(xmlDoc.bytes);

		StreamReader reader = new StreamReader(  docStream );
        SurvivalLevel level = (SurvivalLevel)serializer.Deserialize(reader);
 
		// Closing the reader also closes the memory stream under it.
		reader.Close();
 
 
		return level; 
    }
}
