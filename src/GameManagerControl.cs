/*
 * Runs a play scene: spawns the chosen player character, hands it the health and mana bars, and
 * spawns enemies wave by wave from text assets. Each enemy death calls CheckList, which counts the
 * wave down and loads the next wave or shows the win panel; Lose shows the game-over panel.
 * mapIndex is static, so it survives the scene reloads done by replay and Mext, and the button
 * handlers forward to PlayerControl.Instance.
 */
using UnityEngine;

public class GameManagerControl : MonoBehaviour
{
    public static GameManagerControl Instance;
    public GameObject[] Enemy;
    public int LimitIndex;
    private int index;
    private int countEnemy;
    public GameObject GO;
    public GameObject Win;
    public GameObject ButtonNextl;
    public GameObject[] Player;
    public ChangeValueBar _hp;
    public ChangeValueBar _mana;
    public Camera CamUI;
    public UISprite ava;
    public static int mapIndex = 1;
    
    void Start ()
    {
        Instance = this;
        // Win and Lose pause with timeScale 0, and the time scale persists across scene loads, so
        // it is reset here.
        Time.timeScale = 1f;
        index = 1;
        var _pl = Instantiate(Player[MenuStartControl.indexPlayer]);
        if (MenuStartControl.indexPlayer == 0)
        {
            ava.spriteName = "6040";
            ava.MakePixelPerfect();
        }
        else
        {
            ava.spriteName = "6009";
            ava.MakePixelPerfect();
        }
        _pl.GetComponent<PlayerControl>().hpbar = _hp;
        _pl.GetComponent<PlayerControl>().manabar = _mana;
        CreateMap();
    }

    /// <summary>
    /// Goes from world to screen through the main camera, then from screen to the UI camera's world
    /// space, with z flattened to 0.
    /// </summary>
    public Vector3 ChangeToUIPos(Vector3 pos)
    {
        Vector3 _pos = Camera.main.WorldToScreenPoint(pos); 
        Vector3 _uipos = CamUI.ScreenToWorldPoint(_pos);
        return new Vector3(_uipos.x, _uipos.y, 0);
    }

    public void CreateMap()
    {
        // Assets are named map<stage>-<wave>, so stage 2 wave 3 loads map2-3; the text is a comma
        // list of indexes into Enemy, one spawn per entry.
        var _map = Resources.Load("map" + mapIndex + "-" + index) as TextAsset;
        string[] _pos = _map.ToString().Split(',');
        countEnemy = _pos.Length;
        for (int i = 0; i < _pos.Length; i++)
        {
            var _enemy = Instantiate(Enemy[System.Convert.ToInt32(_pos[i])]);
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                // Each enemy starts just off x = 5 on a random side, 5.1 to 5.4 units from the
                // centre, and walks or jumps in.
                _enemy.transform.position = new Vector2(-5 + UnityEngine.Random.Range(-0.1f, -0.4f), 0);
            }
            else
            {
                _enemy.transform.position = new Vector2(5 + UnityEngine.Random.Range(0.1f, 0.4f), 0);
            }
        }
    }

    public void CheckList()
    {
        countEnemy--;
        // With LimitIndex 3, waves 1 to 3 play and clearing the third shows Win; from stage 6 on,
        // the next-stage button is hidden.
        if (countEnemy <= 0)
        {
            index++;
            if (index <= LimitIndex)
            {
                CreateMap();
            }
            else
            {
                Win.SetActive(true);
				Time.timeScale = 0f;
                if (UnityEngine.Advertisements.Advertisement.IsReady())
                {
                    UnityEngine.Advertisements.Advertisement.Show();
                }
                if (mapIndex >= 6)
                {
                    ButtonNextl.SetActive(false);
                } 
            }
        }
    }

    public void Lose()
    {
        GO.SetActive(true);
		Time.timeScale = 0f;
        
        if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            UnityEngine.Advertisements.Advertisement.Show();
        }
    }

    public void Home()
    {
        mapIndex = 1;
        UnityEngine.Application.LoadLevel("menu");
    }

    public void replay()
    {
        UnityEngine.Application.LoadLevel("PlayGame");
    }
    
    public void Mext()
    {
        mapIndex++;
        UnityEngine.Application.LoadLevel("PlayGame");
    }

    
    public void MoveLeft()
    {
        PlayerControl.Instance.MoveLeft();
    }
    
    public void MoveRight()
    {
        PlayerControl.Instance.MoveRight();
    }
    
    public void OutMove()
    {
        PlayerControl.Instance.OutMove();
    }
    
    public void Attack()
    {
        PlayerControl.Instance.Attack();
    }
    
    public void Skill()
    {
        PlayerControl.Instance.Skill1();
    }
    
    public void jump()
    {
        PlayerControl.Instance.Jump();
    }
}
