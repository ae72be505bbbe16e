/*
 * XML model of one survival level, holding the scene name, the maximum delay between spawns, the
 * enemy count and an Enemies list. Each EA entry stores an enemy type name and a percent chance.
 * getAppearedEnemy picks the enemy for one spawn, and it can rewrite the enemies array while doing
 * so.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable]
public class EA{
    [XmlAttribute("type")]
    public string enemyType;
    
    [XmlAttribute("chance")]
    public float chanceToAppear;
    
    /// <summary>
    /// Stores the enum name, so the XML holds readable type names. getEnemyType parses the name
    /// back and throws ArgumentException for a name that is not in EnemyType.
    /// </summary>
    public EA(EnemyType type, float chance){
        enemyType = System.Enum.GetName(typeof(EnemyType),type);
        chanceToAppear = chance;
    }
    
    /// <summary>
    /// XmlSerializer needs a parameterless constructor.
    /// </summary>
    public EA(){}
    
    public EnemyType getEnemyType(){
        return (EnemyType)System.Enum.Parse(typeof(EnemyType),enemyType);
    }
}

[System.Serializable]
[XmlRoot("Level")]
public class SurvivalLevel
	{
		[XmlAttribute("sceneName")]
		public string sceneName;
 
        [XmlAttribute("maxDelay")]
		public int maxDelay;
        
        [XmlAttribute("amountOfEnemies")]
        public int amountOfEnemies;
        
        [XmlArray("Enemies")]
        [XmlArrayItem("Enemy", typeof(EA))]
        public EA[] enemies;
        
 
        /// <summary>
        /// Walks the entries in order and needs at least one. An entry with chance exactly 100 is
        /// returned and its slot is overwritten by the next entry, wrapping at the end. Example: [A
        /// 100, B 30, C 50] returns A and leaves [B, B, C]. Any other entry passes when a whole
        /// number from 0 to 99 is below its chance, so 30 passes 30 values in 100. If none pass,
        /// the first entry is returned.
        /// </summary>
        public EA getAppearedEnemy(){
          
            for (int i = 0; i < enemies.Length; i++)
            {
                if( enemies[i].chanceToAppear == 100){
                    EA t = enemies[i];
                    enemies[i] = enemies[(i + 1) % enemies.Length];
                    return t;
                }
                
                if(Random.Range(0, 100) < enemies[i].chanceToAppear) {
                    return enemies[i];
            }  
            }
            return enemies[0];
        }

	}
