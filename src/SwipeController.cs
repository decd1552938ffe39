/*
 * Each frame while the shared selection flag is set, passes the swipe direction detected by Swipe
 * to whichever tile last linked itself here through LinkThisTile.
 */
using UnityEngine;

public class SwipeController : MonoBehaviour
{
    public Swipe swipeControls;
    public Tile tile;

    private Vector3 desiredPosition;

    void Update()
    {
        if (St.isSelected){
          if (swipeControls.SwipeLeft){
              tile.Moving(Vector2.left);
          }
          if (swipeControls.SwipeRight){
              tile.Moving(Vector2.right);
          }
          if (swipeControls.SwipeUp){
              tile.Moving(Vector2.up);              
          }
          if (swipeControls.SwipeDown){
              tile.Moving(Vector2.down);
          }
          if (swipeControls.Tap){
              Debug.Log("TAP!");
          }  
        }
    }
}
