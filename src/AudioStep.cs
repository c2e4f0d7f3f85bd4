/*
 * Plays the named clip through a fresh SoundManager prefab instance and leaves completion to the
 * base WaitForSeconds coroutine over TimeLength; StopStep destroys that instance, which ends
 * playback.
 */
using System.Xml.Serialization;
using Common;
using UnityEngine;

public class AudioStep : Step
{
    private GameObject soundManager;
    [XmlAttribute] public string Name { get; set; }

    [XmlAttribute] public float TimeLength { get; set; }

    public override void DoStep()
    {
        var soundManagerPrefab = ResourceManager.LoadScenePrefab("SoundManager");
        soundManager = Object.Instantiate(soundManagerPrefab);
        var audioSource = soundManager.GetComponent<AudioSource>();
        audioSource.clip = ResourceManager.LoadSound(Name);
        audioSource.Play();
        MonoSingleton<MainController>.Instance.StartCoroutine(WaitForSeconds(TimeLength));
    }

    public override void StopStep()
    {
        Object.Destroy(soundManager);
    }
}
