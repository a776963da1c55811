/*
 * Static helpers that each build a new string dictionary holding one entry: a character name, a
 * skill name mapped to its level as text, or the death speed as text.
 */
using System.Collections.Generic;

public class Statistics {

    static public void CharacterUsed(string name)
    {
        Dictionary<string, string> myData = new Dictionary<string, string>();

        myData.Add("character name",name);
    }

    static public void SkillLevel(string skillName, int level)
    {
        Dictionary<string, string> myData = new Dictionary<string, string>();

        myData.Add( skillName, string.Empty + level);
    }

    static public void propsBuy(string propsName)
    {
    }



    static public void DeadSpeed(float speed)
    {
        Dictionary<string, string> myData = new Dictionary<string, string>();
        myData.Add("dead speed", string.Empty + speed);
    }
}
