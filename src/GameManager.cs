/*
 * Referees one round. On Start it finds the two Kisser objects, storing the one whose direction is
 * Right as left_kisser and the one facing Left as right_kisser, and hides the end-of-round
 * buttons. StartFight lets both kissers move. Update then watches for a kisser pushed past its
 * border: it ends the round, marks the loser dead and the winner won, and a couple of seconds
 * later reveals the buttons for a rematch or character select. The static instance field is set in
 * Start, so IsDone can only be used after that.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Assigned in Start, so it can still be null while other objects run their first frame;
    /// Kisser.Update checks for that before reading the borders.
    /// </summary>
    public static GameManager instance = null;

    private const string LEFT_WIN_MESSAGE = "LEFT PLAYER\nWINS THE KISS";
    private const string RIGHT_WIN_MESSAGE = "RIGHT PLAYER\nWINS THE KISS";

    private Kisser left_kisser;
    private Kisser right_kisser;
    /// <summary>
    /// Seconds between the round ending and the buttons appearing. It counts down only while done
    /// is true and is never reset, because Rematch reloads the scene.
    /// </summary>
    private double restartCountdown = 2;

    public float leftBorder;
    public float rightBorder;

    #pragma warning disable 0108
    public CanvasGroup buttonGroup;
    #pragma warning restore 0108

    public TextSlammer winText;
    public LabelTongues[] labelTongues;
    private bool done = false;
    public static bool started;

    public AudioClip gargleSound;

	void Start () {
        instance = this;
        started = false;
        var kissers = FindObjectsOfType(typeof(Kisser)) as Kisser[];
        foreach (Kisser kisser in kissers)
        {
            if (kisser.direction == Kisser.Direction.Right)
            {
                left_kisser = kisser;
            }
            if (kisser.direction == Kisser.Direction.Left)
            {
                right_kisser = kisser;
            }
        }

        // Both sides must exist, because Update reads both kissers' positions every frame without
        // null checks.
        if (left_kisser == null || right_kisser == null)
        {
            throw new System.Exception("Game manager could not find both kissers. Game cannot continue.");
        }

        SetButtonVisibility(false);
	}

    public void StartFight()
    {
        left_kisser.StartMovement();
        right_kisser.StartMovement();
        started = true;
    }

    public void EndGame(string message)
    {
        (FindObjectOfType(typeof(TouchController)) as TouchController).enabled = false;
        (FindObjectOfType(typeof(AIController)) as AIController).enabled = false;
        DisplayText(message);
        done = true;
    }

    public static bool IsDone()
    {
        return instance.done;
    }

    public void Rematch()
    {
        Application.LoadLevel("level");
    }

    public void GoToCharacterSelect()
    {
        Application.LoadLevel("character_select");
    }

    private void SetButtonVisibility(bool visible)
    {
        buttonGroup.alpha = visible ? 1 : 0;
        buttonGroup.blocksRaycasts = visible;
        buttonGroup.interactable = visible;
    }

    public void PlayGargle()
    {
        GetComponent<AudioSource>().PlayOneShot(gargleSound);
    }

    void Update()
    {
        if (done)
        {
            // Make buttons appear a few seconds later.
            restartCountdown -= Time.deltaTime;
            if (restartCountdown < 0)
            {
                SetButtonVisibility(true);
            }
        }

        if (!done)
        {
            // A kisser loses when shoved past the border behind it: the right-facing left_kisser
            // past leftBorder, the left-facing right_kisser past rightBorder.
            if (left_kisser.transform.position.x < leftBorder)
            {
                EndGame(RIGHT_WIN_MESSAGE);
                left_kisser.Kill();
                PlayGargle();
                right_kisser.EnterWinState();
            }
            if (right_kisser.transform.position.x > rightBorder)
            {
                EndGame(LEFT_WIN_MESSAGE);
                right_kisser.Kill();
                PlayGargle();
                left_kisser.EnterWinState();
            }
        }
    }

    void DisplayText(string message)
    {
        foreach (LabelTongues tongue in labelTongues)
        {
            tongue.SetVisible(true);
        }

        winText.enabled = true;
        winText.SlamText(new string[] {message});
    }
}
