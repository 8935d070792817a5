/*
 * Groups the dart systems into one feature, which runs them in the order they are added: doom
 * timers, dragon leash, fission cycle, fission child recall, general movement, then bamboo
 * conversion. The time and level data services are taken from the shared service singleton.
 */
using Entitas;

public class DartSystems : Feature
{
    public DartSystems(Contexts contexts)
    {
        Add(new DartDoomSystem(contexts, Services.Singleton.TimeService, Services.Singleton.LevelDataService));
        Add(new DartDragonChildMoveSystem(contexts.game, Services.Singleton.TimeService));
        Add(new DartFissionSystem(contexts.game, Services.Singleton.TimeService));
        Add(new DartFissionChildMoveSystem(contexts.game));
        Add(new DartMoveSystem(contexts, Services.Singleton.TimeService));
        Add(new DartToBambooSystem(contexts.game));
    }
}
