/*
 * Counts a time value down in fixed steps with a coroutine and mirrors it on two sand displays.
 * SetTimer must come before StartTimer, because StartTimer does nothing while no time is left.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

 public class HourglassTimer : MonoBehaviour
 {
     // Value
     [SerializeField] private Image sandUpper;
     [SerializeField] private Slider sandLower;
     
     [SerializeField] private float timerInterval;
     [SerializeField] private Animator hourglassAnim;

     // Timer
     private Coroutine timerRoutine;
     private float maxTimer;
     private float curTimer;

     void Start()
     {
         ResetTimer();
     }

     void ResetTimer()
     {
        // A maximum of 1 keeps the view's divisions away from zero before any SetTimer call.
        maxTimer = 1;
        curTimer = 0;
        UpdateHourglassView();
     }

     public void SetTimer(float maxTime)
     {
         maxTimer = maxTime;
         curTimer = maxTime;
         UpdateHourglassView();

        hourglassAnim.Play("Hourglass-Spin");
     }

     public void StartTimer()
     {
         if(curTimer <= 0) return;
         // A running countdown is not restarted; it ends only when curTimer reaches zero or below.
         if(timerRoutine != null) return;
         timerRoutine = StartCoroutine(hourglassRoutine());
     }

     private IEnumerator hourglassRoutine()
     {
         WaitForSeconds usedInterval = new WaitForSeconds(timerInterval);
         while(curTimer > 0)
         {
             // The value can end below zero: with maxTime 10 and an interval of 3 it steps 7, 4,
             // 1, -2.
             curTimer -= timerInterval;
             UpdateHourglassView();
             yield return usedInterval;
         }
         timerRoutine = null;
     }

     private void UpdateHourglassView()
     {
         // With maxTimer 9 and curTimer 6, the upper fill is (6 + 3) / 9 = 1 and the lower value
         // is 1 - 6 / 9, about 0.33.
         sandUpper.fillAmount = (curTimer + maxTimer / 3) / maxTimer;
         sandLower.value = 1 - curTimer / maxTimer;
     }
 }
