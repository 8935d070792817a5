/*
 * Process-wide holder of the battle services, reached through Singleton. Initialize creates every
 * service and must run before any of them is read; OnStateInfo forwards battle states to the input
 * service only, and Destroy tears down the time and input services.
 */
using UnityEngine;

public class Services
{

    public static Services Singleton = new Services();

    public IInputService InputService;

    public IResourceService ResourceService;

    public ILevelDataService LevelDataService;

    public IRandomService RandomService;

    public ITimeService TimeService;

    public IGameService GameService;

    public ILogService LogService;

    public ISoundService SoundService;

    /// <summary>
    /// The private constructor leaves Singleton as the only instance.
    /// </summary>
    private Services() { }

    public void Initialize(Contexts contexts, GameController gameController) {
        InputService = new InputServerice();
        ResourceService = new ResourceService(gameController);
        LevelDataService = new LevelDataService(gameController);
        RandomService = new RandomService();
        TimeService = new UnityTimeService();
        GameService = new GameService();
        LogService = new LogService();
        SoundService = new SoundService();
    }

    /// <summary>
    /// The cast needs InputService to derive from AbsService, as InputServerice does; any other
    /// implementation would throw InvalidCastException.
    /// </summary>
    public void OnStateInfo(BattleState State)
    {
        ((AbsService)InputService).OnStateInfo(State);
    }

    /// <summary>
    /// Destroy resets the time scale to 1 and unhooks the touch handlers.
    /// </summary>
    public void Destroy() {

        ((AbsService)TimeService).Destroy();
        ((AbsService)InputService).Destroy();
    }
}
