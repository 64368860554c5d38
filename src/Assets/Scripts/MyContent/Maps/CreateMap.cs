/*
 * Builds a level's scene objects from map data. CreateBlock places one textured cube per map cell,
 * and CreateObject places one prefab per game entity. Both put the new object under a GameObject
 * named after the level, which is looked up by name or created on first use. Map coordinates go
 * into Unity space as (y, z, x), so map z becomes the height. Per-type counters give each spawned
 * object a numbered name, and most of them are reset in Start.
 */
using UnityEngine;
using GalbeVia;

public class CreateMap : MonoBehaviour
{
	
	/// <summary>
	/// Running totals of spawned objects per kind. Each is incremented before it is used in a name,
	/// so the first human is named Human_1.
	/// </summary>
	public int countBlock;
	public int countHuman;
	public int countPicker;
	public int countTeleporter;
	public int countSwitch;
	public int countLamp;
	public int countResources;
	public int countBarrier;
	public int countTurret;
	public int countScout;
	public int countEnergyBot;
	// Use this for initialization
	void Start ()
	{
		countBlock = 0;
		countHuman = 0;
		countPicker = 0;
		countTeleporter = 0;
		countSwitch = 0;
		countResources = 0;
		countBarrier = 0;
		countTurret = 0;
		countScout = 0;
		countEnergyBot = 0;
	}
	
	/// <summary>
	/// The material is loaded from Resources using the enum's integer value as the asset name, so
	/// material 2 loads the asset named 2. The cube is named from its Unity coordinates: map x=5,
	/// y=3, z=0 gives position (3, 0, 5) and the name 3_0_5.
	/// </summary>
	public void CreateBlock (string NameLevel, Position pos, Reliefs type, Materials mat, Directions rot = Directions.dirNull)
	{
		// Every call with the same NameLevel reuses one parent object, which is created by the
		// first call that finds none.
		GameObject CurLevel = GameObject.Find (NameLevel);
		if (CurLevel == null) {
			CurLevel = new GameObject ();
			CurLevel.name = NameLevel;
		}
		GameObject Multicube = Instantiate (Resources.Load ("GameCube"), new Vector3 (pos.y, pos.z, pos.x), Quaternion.identity) as GameObject;
		Multicube.GetComponent<Renderer> ().material = Resources.Load (((int)mat).ToString ()) as Material;
		countBlock++;
		Multicube.name = pos.y.ToString () + "_" + pos.z.ToString () + "_" + pos.x.ToString ();
		//устанавливаем розительского
		Multicube.transform.parent = CurLevel.transform;
	}
	
	/// <summary>
	/// Spawns the prefab that matches CurObject.Type and names it with that type's counter. It then
	/// stores the prefab's behaviour component in CurObject.GA, which links the logical object to
	/// its scene object.
	/// </summary>
	public void CreateObject (string NameLevel, TGameObject CurObject)
	{
		GameObject CurLevel = GameObject.Find (NameLevel);
		if (CurLevel == null) {
			CurLevel = new GameObject ();
			CurLevel.name = NameLevel;
		}
		GameObject gmObject = null;
		
		Directions Direction = Directions.dirNull;
		int local_dir = 0;

		switch (CurObject.Type) {
		case TypeGameObject.tgoHuman:
			// Direction is read from the object's Properties as an integer and turned into a turn
			// about the vertical axis: north -90, east 0, south 90 and west 180 degrees. Any other
			// value leaves the angle at 0.
			Direction = (Directions)int.Parse (CurObject.Properties ["Direction"]);
			switch (Direction) {
			case Directions.dirNorth:
				local_dir = -90;
				break;
			case Directions.dirEast:
				local_dir = 0;
				break;
			case Directions.dirSouth:
				local_dir = 90;
				break;
			case Directions.dirWest:
				local_dir = 180;
				break;
			}
			// Lowering by 0.5 puts the model on the floor of its cell. Scout and Barrier are
			// placed at the cell's own height, without this offset.
			gmObject = Instantiate (Resources.Load ("HumanPrefub"), new Vector3 (CurObject.CurPosition.y, CurObject.CurPosition.z - 0.5f, CurObject.CurPosition.x), Quaternion.Euler (0, local_dir, 0)) as GameObject;
			countHuman++;
			gmObject.name = "Human_" + countHuman;
			CurObject.GA = gmObject.GetComponent<GHuman> ();
			break;
		case TypeGameObject.tgoPicker:
			// Берем направление
			Direction = (Directions)int.Parse (CurObject.Properties ["Direction"]);
			// Преобразуем для угла поворота
			switch (Direction) {
			case Directions.dirNorth:
				local_dir = -90;
				break;
			case Directions.dirEast:
				local_dir = 0;
				break;
			case Directions.dirSouth:
				local_dir = 90;
				break;
			case Directions.dirWest:
				local_dir = 180;
				break;
			}
			gmObject = Instantiate (Resources.Load ("CollectorBotPrefab"), new Vector3 (CurObject.CurPosition.y, CurObject.CurPosition.z - 0.5f, CurObject.CurPosition.x), Quaternion.Euler (0, local_dir, 0)) as GameObject;
			countPicker++;
			gmObject.name = "Picker_" + countPicker;
			CurObject.GA = gmObject.GetComponent<GPiker> ();
			break;
		case TypeGameObject.tgoEnergyBot:
			// Берем направление
			Direction = (Directions)int.Parse (CurObject.Properties ["Direction"]);
			// Преобразуем для угла поворота
			switch (Direction) {
			case Directions.dirNorth:
				local_dir = -90;
				break;
			case Directions.dirEast:
				local_dir = 0;
				break;
			case Directions.dirSouth:
				local_dir = 90;
				break;
			case Directions.dirWest:
				local_dir = 180;
				break;
			}
			gmObject = Instantiate (Resources.Load ("EnergyBot"), new Vector3 (CurObject.CurPosition.y, CurObject.CurPosition.z - 0.5f, CurObject.CurPosition.x), Quaternion.Euler (0, local_dir, 0)) as GameObject;
			countEnergyBot++;
			CurObject.GA = gmObject.GetComponent<GEnergyBot> ();
			gmObject.name = "EnergyBot" + countEnergyBot;
			break;
		case TypeGameObject.tgoScout:
			// Берем направление
			Direction = (Directions)int.Parse (CurObject.Properties ["Direction"]);
			// Преобразуем для угла поворота
			switch (Direction) {
			case Directions.dirNorth:
				local_dir = -90;
				break;
			case Directions.dirEast:
				local_dir = 0;
				break;
			case Directions.dirSouth:
				local_dir = 90;
				break;
			case Directions.dirWest:
				local_dir = 180;
				break;
			}
			// Unlike the other directed types, the scout keeps the cell's full height.
			gmObject = Instantiate (Resources.Load ("Scout"), new Vector3 (CurObject.CurPosition.y, CurObject.CurPosition.z, CurObject.CurPosition.x), Quaternion.Euler (0, local_dir, 0)) as GameObject;
			countScout++;
			CurObject.GA = gmObject.GetComponent<GScout> ();
			gmObject.name = "Scout" + countScout;
			break;
		case TypeGameObject.tgoSwitch:
			gmObject = Instantiate (Resources.Load ("Switch"), new Vector3 (CurObject.CurPosition.y, CurObject.CurPosition.z - 0.5f, CurObject.CurPosition.x), Quaternion.Euler (0, 0, 0)) as GameObject;
			countSwitch++;
			CurObject.GA = gmObject.GetComponent<GSwitch> ();
			gmObject.name = "Switch" + countSwitch;
			break;
		case TypeGameObject.tgoResource:
			gmObject = Instantiate (Resources.Load ("Crystals"), new Vector3 (CurObject.CurPosition.y, CurObject.CurPosition.z - 0.5f, CurObject.CurPosition.x), Quaternion.Euler (0, 0, 0)) as GameObject;
			countResources++;
			CurObject.GA = gmObject.GetComponent<GResource> ();
			gmObject.name = "Resources" + countResources;
			break;
		case TypeGameObject.tgoBarrier:
			gmObject = Instantiate (Resources.Load ("Barrier"), new Vector3 (CurObject.CurPosition.y, CurObject.CurPosition.z, CurObject.CurPosition.x), Quaternion.Euler (0, 0, 0)) as GameObject;
			countBarrier++;
			CurObject.GA = gmObject.GetComponent<GBarrier> ();
			gmObject.name = "Barrier" + countBarrier;
			break;
		case TypeGameObject.tgoTeleport:
			// The teleporter is tipped -90 degrees about the x axis instead of being turned by a
			// direction.
			gmObject = Instantiate (Resources.Load ("Teleporter"), new Vector3 (CurObject.CurPosition.y, CurObject.CurPosition.z - 0.5f, CurObject.CurPosition.x), Quaternion.Euler (-90, 0, 0)) as GameObject;
			countTeleporter++;
			CurObject.GA = gmObject.GetComponent<GTeleport> ();
			gmObject.name = "Teleport" + countTeleporter;
			break;
		case TypeGameObject.tgoTurret:
			// Берем направление
			Direction = (Directions)int.Parse (CurObject.Properties ["Direction"]);
			// Преобразуем для угла поворота
			switch (Direction) {
			case Directions.dirNorth:
				local_dir = -90;
				break;
			case Directions.dirEast:
				local_dir = 0;
				break;
			case Directions.dirSouth:
				local_dir = 90;
				break;
			case Directions.dirWest:
				local_dir = 180;
				break;
			}
			gmObject = Instantiate (Resources.Load ("Turret"), new Vector3 (CurObject.CurPosition.y, CurObject.CurPosition.z - 0.5f, CurObject.CurPosition.x), Quaternion.Euler (0, local_dir, 0)) as GameObject;
			countTurret++;
			CurObject.GA = gmObject.GetComponent<GTurret> ();
			gmObject.name = "Turret" + countTurret;
			break;
		case TypeGameObject.tgoLamp:
			gmObject = Instantiate (Resources.Load ("Lamp"), new Vector3 (CurObject.CurPosition.y, CurObject.CurPosition.z - 0.5f, CurObject.CurPosition.x), Quaternion.Euler (0, 0, 0)) as GameObject;
			countLamp++;
			CurObject.GA = gmObject.GetComponent<GLamp> ();
			gmObject.name = "Lamp" + countLamp;
			break;
		default:
			break;			
		}

		// Parenting to the level object means that moving or destroying the level object carries
		// every spawned object with it.
		gmObject.transform.parent = CurLevel.transform;
	}

}
