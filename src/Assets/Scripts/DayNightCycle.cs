/*
 * Runs a coroutine that sets the global light's intensity every frame from a sine wave of
 * Time.time. The wave is centred on the mean of DayLight and NightLight and clamped to that range,
 * so the scene brightens and dims in a repeating cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

namespace Assets.Scripts
{
    class DayNightCycle : MonoBehaviour
    {
        public Light2D GlobalLight;
        public float DayLight = 0.7f;
        public float NightLight = 0.2f;
        public float DayCycleLength = 60f;

        public enum OccilationFuntion { Sine, Cosine };

        public void Start()
        {
            // With the defaults, scalar is 0.45, so the raw wave spans 0 to 0.9 and is clamped to
            // 0.2–0.7. A speed of 1/60 radians per second makes one full cycle take about 377
            // seconds.
            float scalar = (DayLight + NightLight) / 2;
            StartCoroutine(Oscillate(OccilationFuntion.Sine, scalar, (1 / DayCycleLength)));
        }

        private IEnumerator Oscillate(OccilationFuntion method, float scalar, float speed)
        {
            while (true)
            {
                float waveform = (method == OccilationFuntion.Sine ? Mathf.Sin(Time.time * speed) : Mathf.Cos(Time.time * speed)) * scalar;
                waveform += scalar;

                if (waveform > DayLight)
                {
                    waveform = DayLight;
                }

                if (waveform < NightLight)
                {
                    waveform = NightLight;
                }

                GlobalLight.intensity = waveform;

                yield return null;
            }
        }
    }
}
