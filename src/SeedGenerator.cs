/*
 * Builds an 18 by 18 byte grid of brick types for a level by spawning its prefab under this
 * object, reading every Brick-tagged object's position, then destroying the copy. Start must run
 * first to create the grid and order the prefabs.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class SeedGenerator : MonoBehaviour
{
    //Generate the level blueprints into a matrix
    #region Variables
    public GameObject[] levels;
    byte[,] matris;
    GameObject[] temp = null;
    List<GameObject> bricks;
    int currentLevel = -1;
    bool key;
    BinaryFormatter bf;

    FileStream file;
    LevelData data;
    #endregion

    void Start()
    {
        key = true;
        matris = new byte[18, 18];
        bricks = new List<GameObject>();
        bf = new BinaryFormatter();
        data= new LevelData();
        //sort the level order
        GameObject[] tempOrder = new GameObject[60];
        // Expects exactly 60 prefabs whose names carry a level number after the fifth character,
        // placed at index number-1.
        for(int i = 0; i < 60; i++)
        {
            int number = int.Parse(levels[i].name.Substring(5));
            tempOrder[number - 1] = levels[i];
        }
        levels = tempOrder;
    }

    public byte[,] Blueprint()
    {
        int brickCount = 0;
        temp = GameObject.FindGameObjectsWithTag("Brick");
        bricks.Clear();
        //change array to list
        for (int i = 0; i < temp.Length; i++)
        {
            bricks.Add(temp[i]);
        }
        //clear 2d matris
        for (int x = 0; x < 18; x++)
        {
            for (int y = 0; y < 18; y++)
            {
                matris[x, y] = 0;
            }
        }

        foreach (GameObject g in bricks)
        {
            Vector3 position = g.transform.localPosition;
            // Columns step by 2.5 in local x: x = -25.5 gives 0, x = 17 gives 17.
            int column = (int)((position.x + 25.5f) / 2.5f);
            // Row 0 is y = 16.5, counting down, so y = -0.5 gives row 17.
            int row = (int)((position.y - 16.5f) * -1);
            matris[column, row] = g.GetComponent<BrickType>().type;
            brickCount++;
        }
        // The same shared array is refilled on every call.
        return matris;
    }
    

    public byte[,] GetSeed(int level)
    {
        // Levels 1 and 10 swap prefabs; others use index level-1.
        if (level == 1)
        {
            level = 10;
        }
        else if(level == 10)
        {
            level = 1;
        }
        
        byte[,] level_matris;
        GameObject instance = Instantiate(levels[level-1], gameObject.transform);
        level_matris = Blueprint(); 
        Destroy(instance);
        return level_matris;
    }
}
