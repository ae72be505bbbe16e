/*
 * Runs survival mode wave by wave. Start resets time speed, picks a random background, records the
 * coin balance and loads the starting wave. Each wave's coroutine first adds missing helpers, then
 * spawns enemies with random pauses, and finally raises isAllEnemiesCreated. Update then waits for
 * the enemy list to empty, pays 5 coins, shows the wave dialog and loads the next wave, or calls
 * lose after the last one. The wave number is static so other code can read it through
 * getWaveNumber and isNewChapter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class SurvivalLevelManager : MonoBehaviour
{

  
	/// <summary>
	/// Mapped from EnemyType by prefabForEnemy.
	/// </summary>
	public GameObject prefab_Snowman, prefab_Elf, prefab_AngryKid, prefab_Nigger, prefab_Santa;
    public GameObject prefab_Snowman_boss, prefab_Elf_boss, prefab_AngryKid_boss, prefab_Nigger_boss, prefab_Santa_boss, prefab_Santos;
    public GameObject prefab_Player_helper;
    public GameObject prefab_Player_building;
    
    /// <summary>
    /// False while a wave is still spawning, so the gaps between spawns cannot end the wave early.
    /// </summary>
    bool isAllEnemiesCreated = false;
    
    public GameObject[] scenePrefabs;
    GameObject currentScene;
    
 
    PlayerParameters playerParam;

    /// <summary>
    /// Holds the coin balance at start until lose replaces it with coins earned. Example: 100 at
    /// start and 140 at the end give 40.
    /// </summary>
    public static int COINS_THIS_GAME;

    const int MAX_WAVE_NUMBER = 31;
    
     /// <summary>
     /// Static, so it must be set before this component's Start runs.
     /// </summary>
     public static int startFromWave = 1;
    static int currentWaveNumber = 1;

    const string FIRST_CHAPTER_STRING = "YOU CANNOT WIN, JOHNNY!";
    const string SECOND_CHAPTER_STRING = "MY TROOPS ARE ENDLESS!";
    const string THIRD_CHAPTER_STRING = "YOU CANT FIGHT THE GOD, JOHNNY!";
    

    /// <summary>
    /// Waves 11, 22 and 31 get taunt banners from isNewChapter instead of the wave number.
    /// </summary>
    static int firstChapter = 11;
    static int secondChapter = 22;
    static int thirdChapter = 31;
    
    void Start()
    {

        Debug.Log("Survival level start");
        // Time.timeScale is global and carries across scene loads, so it is set back to normal
        // here.
        Time.timeScale = 1;
        
        currentWaveNumber = startFromWave;
         
        changeSceneBackground();
        
        
        playerParam = PlayerParameters.instance();
        
      COINS_THIS_GAME = playerParam.getPlayerCoins();

      loadLevel(LevelsContainer.getLevel(currentWaveNumber));
        Game.sharedInstance().manager = this;
    }
    
    
    void Update()
    {
        
        if (isAllEnemiesCreated)
        {
            check();
        }

    }
    
      void check()
     {
         if (Game.sharedInstance().getEnemies().Count == 0)
        {
            
            isAllEnemiesCreated = false;

            // Pays 5 coins for each cleared wave, including the last one.
            playerParam.increaseCoins(5);
            showWaveDialog();
            
            // Waves load up to MAX_WAVE_NUMBER; clearing the last one calls lose(),
            // which shows the end dialog.
            if (currentWaveNumber < MAX_WAVE_NUMBER) {
                // The pre-increment updates the static wave number before that wave's file is
                // loaded.
                loadLevel(LevelsContainer.getLevel(++currentWaveNumber));
            } else {
                lose();
            }
        }
    }
     
    void showWaveDialog() {
      DialogWave waveWindow = (DialogWave)GetComponent(typeof(DialogWave));
          waveWindow.show();
    }
     
    
    public void lose() {
        COINS_THIS_GAME =  playerParam.getPlayerCoins() - COINS_THIS_GAME;
        showLoseDialog();
        
    }
     
     void showLoseDialog() {
        DialogCompleted loseWindow = (DialogCompleted)GetComponent(typeof(DialogCompleted));
        loseWindow.show();
     }
    
    
    
    public void loadLevel(SurvivalLevel level)
    {
     
        // Cleared before the coroutine starts, so a level with no enemies can set it at once.
        isAllEnemiesCreated = false;
        StartCoroutine(levelCoroutine(level));
    }
    
     IEnumerator levelCoroutine(SurvivalLevel level)
    {
        
        // The team count includes the player, hence the - 1. Example: with only the player alive,
        // 2 - 0 = 2 helpers are needed, and with one helper alive only 1.
        int needNumberOfHelpers = HelpersGenerator.MAX_AMOUNT_OF_HELPERS - (Game.sharedInstance().getPlayerTeam().Count - 1) ;
        
        if(needNumberOfHelpers > 0 && playerParam.getHelpersResourceCount() > 0)
        HelpersGenerator.addHelpers(prefab_Player_helper, prefab_Player_building ,needNumberOfHelpers, playerParam);
 
         
        // Runs every wave, after any helpers are placed, so the resource grows by one per wave.
        playerParam.incrementHelpersResource();
        
        for (int i = 0; i < level.amountOfEnemies; i++)
        {
            EA enemy = level.getAppearedEnemy();
            // x stays 0.1 inside the visible edges, and z lies 0.2 to 1.0 beyond the top edge.
            Vector3 appearPosition = new Vector3( Random.Range(VisibleArea.left + 0.1f, VisibleArea.right - 0.1f ), 0.05f,  VisibleArea.top + Random.Range(0.2f, 1.0f) );    
            Instantiate(prefabForEnemy(enemy.getEnemyType()), appearPosition, Quaternion.identity);
            
            // The int overload of Random.Range excludes the max, so pauses are whole seconds from
            // 0 to maxDelay - 1, and a pause follows the last enemy too.
            yield return new WaitForSeconds(Random.Range(0 , level.maxDelay));
        }
        isAllEnemiesCreated = true;
    }
    
    
    GameObject prefabForEnemy(EnemyType type){
        switch (type)
        {
            case EnemyType.SNOWMAN:
                return prefab_Snowman;
            
            case EnemyType.ELF:
                return prefab_Elf;
                
            case EnemyType.ANGRY_KID:
                return prefab_AngryKid;
                
            case EnemyType.NIGGER:
                return prefab_Nigger;
            case EnemyType.SANTA:
                return prefab_Santa;
                
             case EnemyType.SNOWMAN_BOSS:
                return prefab_Snowman_boss;
            
            case EnemyType.ELF_BOSS:
                return prefab_Elf_boss;
                
            case EnemyType.ANGRY_KID_BOSS:
                return prefab_AngryKid_boss;
                
            case EnemyType.NIGGER_BOSS:
                return prefab_Nigger_boss;
            case EnemyType.SANTA_BOSS:
                return prefab_Santa_boss;
                
            case EnemyType.SANTOS:
                return prefab_Santos;
            // A type with no case gets null.
            default:
                return null;
        }
    }
    
    
     
    void changeSceneBackground(){
        
        Debug.Log("Change scene");
        
        // The int overload excludes the max, so any index fits, but scenePrefabs must not be
        // empty.
        int currentSceneIndex = Random.Range(0, scenePrefabs.Length);
        
        Destroy(currentScene);
        currentScene = (GameObject)Instantiate(scenePrefabs[currentSceneIndex], Vector3.zero, Quaternion.identity);
        currentScene.transform.Rotate(0,180,0);
    }
    
      public static int getWaveNumber(){
        return currentWaveNumber;
    }
     
     /// <summary>
     /// Returns the taunt for a chapter wave and otherwise "WAVE" followed by spaces and the
     /// number.
     /// </summary>
     public static string isNewChapter(){
        if(currentWaveNumber == firstChapter){
          return FIRST_CHAPTER_STRING;
        }
         
         if(currentWaveNumber == secondChapter) {
             return SECOND_CHAPTER_STRING;
         }
         
         if(currentWaveNumber == thirdChapter) {
             return THIRD_CHAPTER_STRING;
         }
         
         return "WAVE     " + currentWaveNumber;
     }
 
}
