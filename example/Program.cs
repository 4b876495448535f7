/*
 * Builds a small scene, then plays 2000 frames of 0.02 seconds through Engine.Step and does the
 * physics and input between the steps. It presses the one button on frame 1 and moves the player
 * onto a health pickup once, from frame 750 on. It sends OnTriggerEnter to each pickup or enemy
 * that newly comes within 1 unit, and every 100th frame it kills one enemy in contact. The scene
 * is the static GameObject.scene list, so BuildScene must run before anything is looked up.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static UnityEngine.Object;

// The start: it does the scene's part and the engine's (frames, physics, input, the EventSystem).
public static class Program
{
    static void Main()
    {
        BuildScene();
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        PlayerController playerCtrl = player.GetComponent<PlayerController>();
        HashSet<GameObject> touching = new HashSet<GameObject>();
        // -1 means the pickup visit is still to come; Health never goes below 0, so the visit
        // happens at most once.
        int healthBefore = -1;

        for (int frame = 1; frame <= 2000; frame++)
        {
            // This first Step calls Start on every script before the button gets any pointer
            // event.
            Engine.Step(0.02f);
            if (frame == 1)
            {
                PressButton(FindObjectOfType<Button>());
            }

            HealthPickup pickup = FindObjectOfType<HealthPickup>();
            // The template pickup is inactive, so FindObjectOfType never returns it; walk is true
            // on at most one frame.
            bool walk = healthBefore < 0 && frame >= 750 && pickup != null;
            if (walk)
            {
                healthBefore = playerCtrl.Health;
                // Moving the player before the contact loop lets this frame's trigger heal it, so
                // the log below shows health before and after.
                player.transform.position = pickup.transform.position;
            }

            // A trigger when a body first comes within 1 unit of the player.
            foreach (Component body in FindObjectsOfType<HealthPickup>().Concat<Component>(FindObjectsOfType<Enemy>()))
            {
                // Leaving the 1-unit range drops a body from touching, so a later return triggers
                // again; Add gives false while the body stays inside, so ten frames at 0.5 units
                // send one message.
                if ((body.transform.position - player.transform.position).magnitude >= 1f)
                {
                    touching.Remove(body.gameObject);
                }
                else if (touching.Add(body.gameObject))
                {
                    body.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
                }
            }

            if (walk)
            {
                Debug.Log($"Аптечка: здоровье {healthBefore} -> {playerCtrl.Health}");
            }
            if (frame % 100 == 0)
            {
                // Every 100 frames, which is 2 seconds, the first enemy in contact dies; with none
                // in contact, ?. skips the call.
                FindObjectsOfType<Enemy>().FirstOrDefault(e => touching.Contains(e.gameObject))?.Die();
            }
        }

        Debug.Log($"Машина: {FindObjectOfType<CarMover>().transform.position}");
        Debug.Log($"Сфера: {FindObjectOfType<EmissiveSphere>().transform.position}, вращатель смотрит на {FindObjectOfType<Rotate>().transform.rotation * Vector3.forward}");
        Debug.Log($"Врагов: {FindObjectsOfType<Enemy>().Length}, здоровье {playerCtrl.Health}, убийств {playerCtrl.Kills}, очки {playerCtrl.Score}, множитель {Enemy.speedMultiplier:F4}, аптечек: {FindObjectsOfType<HealthPickup>().Length}");
    }

    public static void BuildScene()
    {
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Collider>();
        player.AddComponent<PlayerController>();

        Spawner spawner = new GameObject("Spawner").AddComponent<Spawner>();
        Set(spawner, "enemyPrefab", Prefab<Enemy>());
        Set(spawner, "healthPickupPrefab", Prefab<HealthPickup>());

        GameObject car = new GameObject("Car");
        car.transform.position = new Vector3(0f, 0.3f, 15f);
        // A 180-degree yaw turns local forward (0, 0, 1) into (0, 0, -1), so the car faces back
        // toward the origin along z.
        car.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        car.AddComponent<Collider>();
        car.AddComponent<CarMover>();

        // EmissiveSphere reads its start in Awake.
        GameObject sphere = new GameObject("EmissiveSphere");
        sphere.transform.position = new Vector3(0f, 1f, 5f);
        EmissiveSphere glow = sphere.AddComponent<EmissiveSphere>();
        glow.TargetPosOffset = new Vector3(0f, 2f, 0f);
        glow.TravelDuration = 3f;

        // At 30 degrees a second, the tests expect a 90-degree turn after 3 seconds.
        new GameObject("Rotator").AddComponent<Rotate>().RotationSpeed = new Vector3(0f, 30f, 0f);

        GameObject audio = new GameObject("AudioManager");
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        Set(audioManager, "audioSource", audio.AddComponent<AudioSource>());
        Set(audioManager, "buttonHoverClip", new AudioClip { name = "ButtonHover" });
        Set(audioManager, "buttonClickClip", new AudioClip { name = "ButtonClick" });

        GameObject button = new GameObject("PlayButton");
        button.AddComponent<Button>();
        button.AddComponent<ButtonSound>();
        AAAButtonEffect effect = button.AddComponent<AAAButtonEffect>();
        effect.buttonText = new GameObject("Text").AddComponent<TextMeshProUGUI>();
        effect.leftLine = new GameObject("LeftLine").AddComponent<Image>();
    }

    // Sets a private serialized field, as the inspector would.
    public static void Set(object target, string field, object value)
    {
        // A name not found as a non-public instance field gives null from GetField, and the call
        // then throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static GameObject Prefab<T>() where T : MonoBehaviour, new()
    {
        GameObject prefab = new GameObject(typeof(T).Name);
        // Because the template is inactive, FindObjectsOfType skips it, so Engine.Step never
        // starts or updates it and Main never counts it.
        prefab.SetActive(false);
        prefab.AddComponent<Collider>();
        prefab.AddComponent<T>();
        return prefab;
    }

    static void PressButton(Button button)
    {
        PointerEventData pointer = new PointerEventData();
        AAAButtonEffect effect = button.GetComponent<AAAButtonEffect>();
        foreach (string message in new[] { "OnPointerEnter", "OnPointerClick", "OnPointerExit" })
        {
            button.gameObject.SendMessage(message, pointer);
            Debug.Log($"{message}: цвет {effect.buttonText.color}, позиция {effect.buttonText.rectTransform.anchoredPosition}, линия {effect.leftLine.gameObject.activeSelf}");
        }
        // The tests expect a button with interactable false to play no sound when it is entered or
        // clicked.
        button.interactable = false;
        Debug.Log("Кнопка неактивна:");
        button.gameObject.SendMessage("OnPointerEnter", pointer);
    }
}
