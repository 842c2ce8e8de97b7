/*
 * Demonstrates LitJson with a list of two heroes in three ways: mapping typed Hero/Heros objects
 * to a string and back, building the same structure from untyped JsonData nodes, and reading it
 * from a literal. Only the parsing method runs, from Start.
 */
using LitJson;
using UnityEngine;

public class Hero
{
    public string name;
    public int power;
}

public class Heros
{
    public Hero[] heros;
}

public class LitJsonTest : MonoBehaviour
{
    private object TiGa;

    void Start()
    {
        ParseJson();
    }

    //序列化（类-->Json数据） 
    /*
{
    "heros":[
    {"name":"TiGa","power":90},
    {"name":"BatMan","power":80}
    ]
}
    */
    void SerializeHeros()
    {
        Hero TiGa = new Hero();
        TiGa.name = "超人";
        TiGa.power = 90;

        Hero BatMan = new Hero();
        BatMan.name = "蝙蝠侠";
        BatMan.power = 80;

        Heros heroData = new Heros();
        heroData.heros = new Hero[] { TiGa, BatMan };
        // JsonMapper maps the public fields, so heros[1] below is BatMan and 80 is printed.
        string jsonStr = JsonMapper.ToJson(heroData);
        //反序列化（Json字符串-->类）
        Heros herosData = JsonMapper.ToObject<Heros>(jsonStr);
        int power = herosData.heros[1].power;
        print(power);

    }

    //序列化（代码生成Json字符串）
    void BuildJsonData()
    {
        JsonData root = new JsonData();
        JsonData TiGa = new JsonData();
        TiGa["name"] = "TiGa";
        TiGa["power"] = 90;

        JsonData BatMan = new JsonData();
        BatMan["name"] = "BatMan";
        BatMan["power"] = 80;

        JsonData heros = new JsonData();
        // Forcing the array type makes the two Add calls serialize as a JSON array, so this prints
        // {"heros":[{"name":"TiGa","power":90},{"name":"BatMan","power":80}]}.
        heros.SetJsonType(JsonType.Array);
        heros.Add(TiGa);
        heros.Add(BatMan);

        root["heros"] = heros;
        print(root.ToJson());
    }

    //反序列化（获取Json数据）
    void ParseJson()
    {
        // Single quotes avoid escaping inside the verbatim literal. The loop prints TiGa, 90,
        // BatMan, 80.
        string jsonStr = @"{'heros':[{'name':'TiGa','power':90},{'name':'BatMan','power':80}]}";
        JsonData data = JsonMapper.ToObject(jsonStr);
        JsonData heros = data["heros"];

        foreach (JsonData item in heros)
        {
            print(item["name"].ToString()); 
            print((int)item["power"]);
        }

    }




}
