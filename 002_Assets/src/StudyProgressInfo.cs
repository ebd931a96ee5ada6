/*
 * Maps one level's progress reply: the level ID comes from the "course" key and the star count
 * from "star".
 */
using System;
using LitJson;

//关卡进度信息
[Serializable]
public class StudyProgressInfo : IApiModel
{
    public int LevelId;
    public int Star;

	public void JsonMap(JsonData data)
    {
        this.LevelId = JsonDataConverter.GetInt(data,"course",0);
        this.Star = JsonDataConverter.GetInt(data, "star", 0);
    }
}
