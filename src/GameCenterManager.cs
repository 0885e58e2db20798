/*
 * Wraps native Game Center functions, linked with DllImport "__Internal", behind a singleton that
 * is created on first use and persists across scenes. Every public call forwards only on iPhone;
 * elsewhere it does nothing and authorized returns false. init passes this GameObject's name to
 * the native side. The protected on... methods each take one string and log it. Call authorize
 * before submitting scores.
 */
using UnityEngine;
using System.Runtime.InteropServices; // for dlls

public class GameCenterManager : MonoBehaviour
{
    // the prefix this lib uses is UGC (unity::GameCenter)
    [DllImport ( "__Internal" )]
    private static extern void UGC_init(string targetGameObject);
    [DllImport ( "__Internal" )]
    private static extern void UGC_destroy();
    [DllImport ( "__Internal" )]
    private static extern void UGC_auth();
    [DllImport ( "__Internal" )]
    private static extern void UGC_submit(long score, string board_id, int showOnSuccess);
    [DllImport ( "__Internal" )]
    private static extern void UGC_showLeaderboard(string board_id);
    [DllImport ( "__Internal" )]
    private static extern void UGC_showGameCenter(int state, string board_id);
    [DllImport ( "__Internal" )]
    private static extern int UGC_isAuthorized();


    // singleton
    private static GameCenterManager _instance = null;

    protected void Awake()
    {
        init();
        Debug.Log("GCM Started!");
    }

    // just passing messaging setup
    private void init()
    {
        // Runs from Awake, so an object created by the instance getter is set up while the
        // component is being added, before _instance is assigned.
        if(Application.platform == RuntimePlatform.IPhonePlayer)
            UGC_init(gameObject.name);
    }

    // same name as one u'd expect on android (although no args needed here)
    public void authorize()
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer)
            UGC_auth();
    }

    // will only work if authorize function already called and was successfull
    // show on success will bring up the leaderboards so you can see how you did
    // board_id should be <bundle_id>.<settings_name>
    public void submitScore(long score, string board, bool showOnSuccess)
    {
        // The bool is passed as 1 or 0 because the native function takes an int.
        if(Application.platform == RuntimePlatform.IPhonePlayer)
            UGC_submit(score,board,showOnSuccess ? 1 : 0);

    }
    
    public void showScores(string board)
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer)
            UGC_showLeaderboard(board);
    }

    public void showGameCenter(GameCenterViewState state,string board)
    {
        // The native call receives the enum's underlying int value.
        if(Application.platform == RuntimePlatform.IPhonePlayer)
            UGC_showGameCenter((int) state,board);
    }
    
    public bool authorized
    {
        get
        {
            if(Application.platform == RuntimePlatform.IPhonePlayer)
                return UGC_isAuthorized() > 0;
            return false;
        }
    }


    // singleton
    public static GameCenterManager instance
    {
        get
        {
            // Only this getter assigns _instance, so a manager already placed in a scene isn't
            // picked up here and reading instance still creates a new object.
            if(_instance == null)
            {
                // make obj at runtime if not already added
                _instance = new GameObject("GameCenterManager",typeof(GameCenterManager)).GetComponent<GameCenterManager>();
                // Passing the component keeps its whole GameObject alive across scene loads.
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }


    /*
    *   These callback function require that the game object that calls the functions
    *   have a funciton of the same parameter structure.
    *   For example: init funciton is called with gameObject.name, so the game object needs to have a 
    *   public function that takes 1 parameter.
    */
    

    // this gets called when auth was either completed or not ... not success btw, just that it finished authorizing
    protected void onAuthComplete(string message)
    {
        // Each callback only logs its message and changes no state.
        Debug.Log("onAuthComplete("+message+")");
    }

    protected void onScoreSubmitComplete(string message)
    {
        Debug.Log("onScoreSubmitComplete("+message+")");
    }

    protected void onGetFriendsComplete(string message)
    {
        Debug.Log("onGetFriendsComplete("+message+")");
    }

    protected void onGameCenterVisible(string message)
    {
        Debug.Log("onGameCenterVisible("+message+")");
    }

    protected void onGameCenterError(string message)
    {
        Debug.Log("onGameCenterError("+message+")");
    }
}
