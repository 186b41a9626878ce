/*
 * Logs the core component's current emotion label on the timed base. It counts each distinct label
 * among the samples and returns the names and their counts as two parallel lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Biometrics
{
	/// <summary>
	/// This class is the responsible for saving emotions.
	/// </summary>
	class LoggerEmotionTimed : BiometricsLoggerTime<string> {

		void Awake() {
			base.Awake();
		}

		public override string getValueToStore() {
			return coreComponentScript.getCurrentEmotion();
		}

		public Pair<List<string>, List<int>> getEmotionsAndNumberedCaptured() {
		  List<string> emotionsNamesList = new List<string>();
		  List<int> emotionsNumbersList = new List<int>();
			
			List<string> sessionValues;

			if (isCollecting()) {
			  sessionValues = getCopyOfSamples();
			} else {
			  sessionValues = getSamples();
			}

      for (int i = 0; i < sessionValues.Count; i++) {
        string emotionInList = sessionValues[i];

        if (!emotionsNamesList.Contains(emotionInList)) {
          emotionsNamesList.Add(emotionInList);
          emotionsNumbersList.Add(1);
        } else {
            // The counts list grows in step with the names list, so a position in the names list
            // addresses the matching count.
            int indexOfEmotion = BiometricsAuxiliary.findElementInList(emotionsNamesList, emotionInList);
            emotionsNumbersList[indexOfEmotion]++;
        }
      }

      return new Pair<List<string>, List<int>>(emotionsNamesList, emotionsNumbersList);
		}
	}
}
