namespace GalbeVia
{
    // Действия над объектом
    public enum Actions
    {
        actNone,
        actTurnOn,
        actSelect,
        actUse
    }

    // Направления (номер хранится в Properties["Direction"])
    public enum Directions
    {
        dirNull,
        dirNorth,
        dirEast,
        dirSouth,
        dirWest
    }

    public enum TypeGameObject
    {
        tgoHuman,
        tgoPicker,
        tgoEnergyBot,
        tgoScout,
        tgoSwitch,
        tgoResource,
        tgoBarrier,
        tgoTeleport,
        tgoTurret,
        tgoLamp
    }

    // Рельеф блока
    public enum Reliefs
    {
        relCube
    }

    // Материал блока: номер - имя ассета материала
    public enum Materials
    {
        matGround,
        matStone
    }

    // Команды роботов: номер - имя спрайта команды в палитре
    public enum Commands
    {
        cmdNone,
        cmdForward,
        cmdTurnLeft,
        cmdTurnRight,
        cmdPick,
        cmdUse
    }
}
