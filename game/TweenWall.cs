using UnityEngine;

public class TweenWall : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /*
     * MoveWall
     * @param: wall - gameObject to move
     * @param: xPos - positive for moving right and negative for moving left
     * @param: time - duration of tween
     * 
     * USAGE: tweenWallSystem.MoveWall(GameObject.Find("LeftWall"), -50.0f, 1.0f);
     * 
     * 
     */
    public void MoveWall(GameObject wall, float xPos, float time)
    {
        iTween.MoveBy(wall, iTween.Hash("x", xPos, "time", time));
    }
}
