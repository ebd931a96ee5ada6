/*
 * Maps level numbers 1 to 21 to display names through a fixed dictionary. The dictionary is built
 * once in the constructor of the shared instance that getInstance creates on first use.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelService
{
    IDictionary<int, string> levelList;

    public LevelService()
    {
        levelList = new Dictionary<int, string>();
        // Keys must stay unique because Dictionary.Add throws ArgumentException on a repeated key;
        // names may repeat, as those of 8 and 21 do.
        levelList.Add(1, "学习1-3");
        levelList.Add(2, "学习4-6");
        levelList.Add(3, "学习7-10");
        levelList.Add(4, "学习数数"); 
        levelList.Add(5, "巩固1-5"); 
        levelList.Add(6, "巩固1-7"); 
        levelList.Add(7, "巩固1-10"); 
        levelList.Add(8, "综合应用"); 
        levelList.Add(9, "数字应用1"); 
        levelList.Add(10, "数字应用2"); 
        levelList.Add(11, "初学顺序1"); 
        levelList.Add(12, "初学顺序2"); 
        levelList.Add(13, "排序应用1");  
        levelList.Add(14, "排序应用2");  
        levelList.Add(15, "认识大小"); 
        levelList.Add(16, "认识形状1");  
        levelList.Add(17, "认识形状2");  
        levelList.Add(18, "初学平均分");  
        levelList.Add(19, "初学规律");  
        levelList.Add(20, "数学思维");  
        levelList.Add(21, "综合应用");  
    }

    private static LevelService instance = null;
    public static LevelService getInstance()
    {
        if (instance == null)
        {
            instance = new LevelService();
        }
        return instance;
    }

    public string GetLevelName(int levelId)
    {
        // The indexer throws KeyNotFoundException for any id outside 1 to 21 instead of returning
        // null.
        return levelList[levelId];
    }
}
