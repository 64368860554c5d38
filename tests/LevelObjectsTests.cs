/*
 * Checks the level objects that CreateMap builds after Initial has parsed their string properties.
 * Each test loads a one-cell scene and shares its own Map and Objects. The tests cover the scene
 * view types and the names, parents, rotation and position of their views. They also check how
 * switches drive lamps, teleports and turrets, and how ResetObject restores the start state.
 */
using System.Collections.Generic;
using System.Linq;
using GalbeVia;
using UnityEngine;
using Xunit;

// Объекты уровня, построенные CreateMap из префабов сцены примера
public class LevelObjectsTests
{
    /// <summary>
    /// The map is only passed by ref to the object actions, and stays empty here.
    /// </summary>
    TMap Map = new TMap();
    /// <summary>
    /// Keyed by each test's own name, so a switch finds its target through AssociatedObjectName,
    /// where "L" means Objects["L"].
    /// </summary>
    Dictionary<string, TGameObject> Objects = new Dictionary<string, TGameObject>();

    public LevelObjectsTests()
    {
        // Reloading the scene gives every test its own prefabs and Scene.Map, with no "Level"
        // object left from before.
        Scene.Load(1);
    }

    /// <summary>
    /// Properties come as key/value pairs: ("Active","1") becomes {Active: "1"}. Initial runs
    /// before CreateObject, so the view is built from the parsed values, such as Direction for the
    /// rotation.
    /// </summary>
    T Make<T>(string Name, T Object, params string[] Properties) where T : TGameObject
    {
        Dictionary<string, string> PropertiesString = new Dictionary<string, string>();
        for (int i = 0; i < Properties.Length; i += 2)
        {
            PropertiesString[Properties[i]] = Properties[i + 1];
        }
        Object.Initial(ref PropertiesString);
        Scene.Map.CreateObject("Level", Object);
        Objects[Name] = Object;
        return Object;
    }

    /// <summary>
    /// Creates a switch "S" at the origin and applies it once. Tests can then change its properties
    /// and apply it again.
    /// </summary>
    void Switch(params string[] Properties)
    {
        TSWitch Switch = Make("S", new TSWitch(new Position(0, 0, 0), 0), Properties);
        Switch.ApplySwitch(ref Map, ref Objects);
    }

    [Fact]
    public void SwitchTurnsLampOnAndOff()
    {
        TLamp Lamp = Make("L", new TLamp(new Position(1, 2, 3), 1), "Active", "1");

        Switch("AssociatedObjectName", "L", "Action", "TurnOn");
        // TurnOn toggles the lamp, so a lamp that starts active goes off. The flag, the property
        // and the view light all change together.
        Assert.False(Lamp.active);
        Assert.Equal("0", Lamp.Properties["Active"]);
        Assert.False((Lamp.GA as GLamp).LightOn);

        // Applying TurnOn a second time through the same switch toggles the lamp back on.
        Objects["S"].Properties["Action"] = "TurnOn";
        (Objects["S"] as TSWitch).ApplySwitch(ref Map, ref Objects);
        Assert.True(Lamp.active);
        Assert.Equal("1", Lamp.Properties["Active"]);
        Assert.True((Lamp.GA as GLamp).LightOn);
    }

    [Fact]
    public void BlockIsCubeWithMaterialUnderLevel()
    {
        // The "Level" parent only appears once the first block is created.
        Assert.Null(GameObject.Find("Level"));
        Scene.Map.CreateBlock("Level", new Position(1, 2, 3), Reliefs.relCube, Materials.matStone);
        Scene.Map.CreateBlock("Level", new Position(4, 5, 6), Reliefs.relCube, Materials.matGround);

        Transform Level = GameObject.Find("Level").transform;
        Assert.Equal(2, Level.childCount);
        // Blocks are named and placed in y_z_x order, so Position(1,2,3) becomes "2_3_1" at
        // Vector3(2,3,1).
        Transform Cube = Level.FindChild("2_3_1");
        Assert.Equal(new Vector3(2, 3, 1), Cube.position);
        Assert.Equal("1", Cube.GetComponent<Renderer>().material.name);
        Assert.Equal("0", Level.FindChild("5_6_4").GetComponent<Renderer>().material.name);
        // countBlock counts the blocks created on this map: two here.
        Assert.Equal(2, Scene.Map.countBlock);
    }

    [Fact]
    public void EachKindOfObjectIsBuiltTurnedAndLinked()
    {
        Position Pos = new Position(1, 2, 3);
        Assert.IsType<GHuman>(Make("H", new TPlayer(Pos, 0), "Direction", "1").GA);
        Assert.IsType<GPiker>(Make("P", new TPlayer(Pos, 1, TypeGameObject.tgoPicker), "Direction", "2").GA);
        Assert.IsType<GEnergyBot>(Make("E", new TEnergyBot(Pos, 2), "Direction", "3").GA);
        Assert.IsType<GScout>(Make("C", new TScout(Pos, 3), "Direction", "4").GA);
        Assert.IsType<GTurret>(Make("T", new TTurret(Pos, 4), "Direction", "1").GA);
        Assert.IsType<GSwitch>(Make("S", new TSWitch(Pos, 5)).GA);
        Assert.IsType<GResource>(Make("R", new TResource(Pos, 6)).GA);
        Assert.IsType<GBarrier>(Make("B", new TBarrier(Pos, 7)).GA);
        Assert.IsType<GTeleport>(Make("W", new TTeleport(Pos, 8)).GA);
        Assert.IsType<GLamp>(Make("L", new TLamp(Pos, 9)).GA);

        // Children of Level appear in the order the objects were made.
        string[] Names = { "Human_1", "Picker_1", "EnergyBot1", "Scout1", "Turret1", "Switch1", "Resources1", "Barrier1", "Teleport1", "Lamp1" };
        Transform Level = GameObject.Find("Level").transform;
        Assert.Equal(Names, Level.Cast<Transform>().Select(x => x.name).ToArray());
        foreach (TGameObject Object in Objects.Values)
        {
            Assert.Same(Level, Object.GA.transform.parent);
        }
        // The yaw is (Direction-2)*90: 1 gives -90, 2 gives 0, 3 gives 90 and 4 gives 180. The
        // teleport is tipped -90 about X instead.
        Assert.Equal(Quaternion.Euler(0, -90, 0), Objects["H"].GA.transform.rotation);
        Assert.Equal(Quaternion.Euler(0, 0, 0), Objects["P"].GA.transform.rotation);
        Assert.Equal(Quaternion.Euler(0, 90, 0), Objects["E"].GA.transform.rotation);
        Assert.Equal(Quaternion.Euler(0, 180, 0), Objects["C"].GA.transform.rotation);
        Assert.Equal(Quaternion.Euler(-90, 0, 0), Objects["W"].GA.transform.rotation);
        // The human's view sits 0.5 above the (y,z,x) point (2,3,1), while the scout's view sits
        // exactly on it.
        Assert.Equal(new Vector3(2, 2.5f, 1), Objects["H"].GA.transform.position);
        Assert.Equal(new Vector3(2, 3, 1), Objects["C"].GA.transform.position);
    }

    [Fact]
    public void LampResetBringsBackStartStateAndLight()
    {
        TLamp Lamp = Make("L", new TLamp(new Position(1, 2, 3), 1), "Active", "1");
        // actTurnOn switches the lamp that started active off. ResetObject then restores both the
        // property and the light.
        Lamp.Action(ref Map, ref Objects, Actions.actTurnOn);
        Assert.False(Lamp.active);

        Lamp.ResetObject();
        Assert.True(Lamp.active);
        Assert.Equal("1", Lamp.Properties["Active"]);
        Assert.True((Lamp.GA as GLamp).LightOn);
    }

    [Fact]
    public void PlayerResetReturnsToStartPlaceAndFacing()
    {
        TPlayer Player = Make("H", new TPlayer(new Position(1, 2, 3), 0), "Direction", "4");
        // Moves and turns the player in both its model and its view, so the reset can be seen to
        // undo each one.
        Player.CurPosition = new Position(5, 2, 3);
        Player.Properties["Direction"] = "1";
        Player.GA.transform.position = new Vector3(0, 0, 0);
        Player.GA.transform.rotation = Quaternion.identity;

        Player.ResetObject();
        Assert.Equal(1, Player.CurPosition.x);
        Assert.Equal("4", Player.Properties["Direction"]);
        // After the reset the view is at exactly (2,3,1), with yaw (4-2)*90=180.
        Assert.Equal(new Vector3(2, 3, 1), Player.GA.transform.position);
        Assert.Equal(Quaternion.Euler(0, 180, 0), Player.GA.transform.rotation);
    }

    [Fact]
    public void CrystalTakenAndReset()
    {
        TResource Crystal = Make("R", new TResource(new Position(1, 2, 3), 1));
        // Taking the crystal only deactivates its view object, so ResetObject can bring it back.
        Crystal.Action(ref Map, ref Objects);
        Assert.False(Crystal.GA.gameObject.activeSelf);

        Crystal.ResetObject();
        Assert.True(Crystal.GA.gameObject.activeSelf);
    }

    [Fact]
    public void SwitchSelectsTeleportAndSetsTurretCommand()
    {
        TTeleport First = MakeTeleport("W1", new Position(1, 1, 1), "W3,W2", Color.black);
        MakeTeleport("W2", new Position(2, 2, 2), "W1", Color.white);
        // Selecting moves to the next target in the list: with "W3,W2", one select gives W2.
        Switch("AssociatedObjectName", "W1", "Action", "Select");
        Assert.Equal("W2", First.GetIndexTeleport());

        TTurret Turret = Make("T", new TTurret(new Position(1, 1, 1), 4), "Direction", "1");
        // The same switch is aimed at the turret by changing its properties. ActionCommand "3" is
        // the number of cmdTurnRight.
        Objects["S"].Properties["AssociatedObjectName"] = "T";
        Objects["S"].Properties["ActionCommand"] = "3";
        (Objects["S"] as TSWitch).ApplySwitch(ref Map, ref Objects);
        Assert.Equal(Commands.cmdTurnRight, Turret.CurCommand);
    }

    /// <summary>
    /// Direction "0" is the start value and MasNameTeleport is a comma list of target names.
    /// BasicColor is set after creation, so it is the color the teleport later shows.
    /// </summary>
    TTeleport MakeTeleport(string Name, Position Pos, string Targets, Color BasicColor)
    {
        TTeleport Teleport = Make(Name, new TTeleport(Pos, 0), "Direction", "0", "MasNameTeleport", Targets);
        Teleport.GA.BasicColor = BasicColor;
        return Teleport;
    }

    [Fact]
    public void TeleportTurnsThroughAllTargetsAndBack()
    {
        TTeleport First = MakeTeleport("W1", new Position(1, 2, 3), "W2,W3,W4", Color.black);
        MakeTeleport("W2", new Position(4, 5, 6), "W1", Color.grey);
        TTeleport Third = MakeTeleport("W3", new Position(7, 8, 9), "W1", Color.white);
        MakeTeleport("W4", new Position(0, 0, 0), "W1", Color.black);

        // One select moves from W2 to W3. DirectionObject gets W3's position in (y,z,x), (8,9,7),
        // and W3's own DirectionObject points back to W1 at (2,3,1). CurColor takes W3's basic
        // color.
        First.Action(ref Map, ref Objects, Actions.actSelect);
        Assert.Equal("W3", First.GetIndexTeleport());
        Assert.Equal(new Vector3(8, 9, 7), First.GA.DirectionObject);
        Assert.Equal(new Vector3(2, 3, 1), Third.GA.DirectionObject);
        Assert.Equal(Color.white, (First.GA as GTeleport).CurColor);

        // Two more selects go to W4 and then wrap around to W2.
        First.Action(ref Map, ref Objects, Actions.actSelect);
        First.Action(ref Map, ref Objects, Actions.actSelect);
        Assert.Equal("W2", First.GetIndexTeleport());
        Assert.Equal(new Vector3(5, 6, 4), First.GA.DirectionObject);
        Assert.Equal(Color.grey, (First.GA as GTeleport).CurColor);

        // The reset returns Direction to "0" and the color to W1's own basic color.
        First.ResetObject();
        Assert.Equal("0", First.Properties["Direction"]);
        Assert.Equal(Color.black, (First.GA as GTeleport).CurColor);
    }
}
