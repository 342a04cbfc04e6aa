/*
 * Empty base for training scripts; RequireComponent makes Unity add a TrainingManager alongside
 * each one.
 */
using UnityEngine;

namespace Assets.Scripts.Game.Trainings {
    [RequireComponent(typeof (TrainingManager))]
    public abstract class BaseTraining : MonoBehaviour {}
}
