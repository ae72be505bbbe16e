/*
 * Spawns helper units for the player, each with a building placed just behind it, and spends one
 * unit of the player's helper resource for each pair. Two x slots are rebuilt on every call from
 * the visible area, one near the right edge and one near the left. If a random existing helper
 * stands exactly on the right slot, the first slot takes the left value. The loop then fills slots
 * in index order until the requested count or the resource runs out.
 */
using UnityEngine;

 public class HelpersGenerator
    {
        /// <summary>
        /// Public and non-const, but the positions array is fixed at two, so needHelpersNumber
        /// above 2 would index past it.
        /// </summary>
        public static int MAX_AMOUNT_OF_HELPERS = 2;
        static float[] positions = new float[2];

        public static int availableNumberOfHelpers = HelpersGenerator.MAX_AMOUNT_OF_HELPERS;
        
        public static void addHelpers(GameObject prefab_Player_helper, GameObject prefab_Player_building ,int needHelpersNumber, PlayerParameters playerParam)
        {
            // Example: right = 2 and left = -2 give slots 1.3 and -1.4.
            positions[0] = 0.65f * VisibleArea.right;
            positions[1] = 0.7f * VisibleArea.left;
 
            if (Game.sharedInstance().getRandomHelper() != null)
            {
                // An exact float comparison, so this swap happens only when the helper's local x
                // equals the slot value exactly.
                positions[0] = positions[0] == Game.sharedInstance().getRandomHelper().gameObject.transform.localPosition.x ? positions[1] : positions[0];
            }
 
            for (int i = 0; i < needHelpersNumber; i++)
            {
                // When the resource runs out, the loop stops early and fewer helpers than
                // requested appear.
                if(playerParam.getHelpersResourceCount() <= 0){
                    break;
                }
                
                Debug.Log("Add Helper");
                
                Debug.Log("Visible area bottom: " + VisibleArea.bottom);
                Debug.Log("Visible area right: " + VisibleArea.right);
                
                float yPos = 0.3f;
                // The helper sits at z = bottom + 0.3 and its building 0.17 further up, at bottom
                // + 0.47, both turned 180 degrees about y.
                Vector3 position = new Vector3(positions[i], 0.12f, VisibleArea.bottom + yPos);
                Object.Instantiate(prefab_Player_helper, position, Quaternion.Euler(0, 180, 0));
   
                yPos += 0.17f;
                Vector3 buildingPosition = new Vector3(positions[i], 0.1f, VisibleArea.bottom + yPos);
                
                
                Object.Instantiate(prefab_Player_building, buildingPosition, Quaternion.Euler(0, 180, 0));
                playerParam.decrementHelpersResource();
            }
        }
 
 
    }
