/*
 * Reveals a Text one character at a time. StartEffect saves the current text, empties the field
 * and starts a coroutine. For each character the coroutine appends it, plays the optional sound
 * and then waits letterPause seconds. OnEnable starts the effect when PlayOnStart is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
 
public class UiTypewriteEffect : MonoBehaviour
{
     public bool PlayOnStart = true;
     public float letterPause = 0.03f;
     public AudioClip sound;

     AudioSource _audio;
     
     AudioSource Audio
     {
         get
         {
             // An AudioSource already on the object is reused, and one is added only when none
             // exists.
             if (_audio == null)
             {
                 _audio = this.gameObject.GetComponentSafe<AudioSource>();
                 if (this.gameObject.GetComponentSafe<AudioSource>() == null)
                 {
                     _audio = this.gameObject.AddComponent<AudioSource>();
                 }
             }
             return _audio;
         }
     }

     Text TextField
     {
          get { return this.gameObject.GetComponentSafe<Text>(); }
     }

     string message;

     private void OnEnable()
     {
          if (PlayOnStart)
          {
               StartEffect();
          }
     }

    private void OnDisable()
    {
        StopAllCoroutines();
        // A reveal cut short leaves the whole text, so the next start types all of it again.
        if (message != null) this.TextField.text = message;
    }

     public void StartEffect() {

         this.message = this.TextField.text;
          this.TextField.text = string.Empty;
          
          StartCoroutine(TypeText());
     }

     IEnumerator TypeText () {
          // With the default 0.03 s pause, "Hi" shows "H" at once and "Hi" after 0.03 s, and the
          // coroutine ends after 0.06 s.
          foreach (char letter in message.ToCharArray()) {
               this.TextField.text += letter;
               if (sound != null)
                    Audio.PlayOneShot(sound);
               yield return new WaitForSeconds (letterPause);
          }
          // Clearing message marks the reveal as complete, which is how OnDisable tells a finished
          // reveal from one cut short.
          message = null;
     }
}
