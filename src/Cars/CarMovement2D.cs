/*
 * Drives a 2D car by turning gas and brake input into wheel torque each frame. Awake finds the
 * Rigidbody2D on the child named "Body". Start fetches the characteristic for CarId and lets the
 * wheel, engine, transmission, suspension and fuel components apply it. Update reads the
 * horizontal velocity and updates acceleration and direction from PowerGas and PowerBrake. When
 * the direction opposes the motion it freezes the wheels; otherwise it drives them through
 * AdjustSpeed. Both paths work on the transmission's wheel bodies and torque shares.
 */
using System;
using System.Linq;
using Assets.Scripts.Cars.CarCharacteristics;
using Assets.Scripts.Cars.CarSettings;
using Assets.Scripts.GlobalSettings;
using UnityEngine;

namespace Assets.Scripts.Cars
{
	/// <summary>
	/// Управление машиной в 2D
	/// </summary>
	public class CarMovement2D : MonoBehaviour
	{
		/// <summary>
		/// Идентификатор машины
		/// </summary>
		public short CarId;

		[HideInInspector]
		public float Velocity { get; protected set; }

		#region Vars

		/// <summary>
		/// Компоненты машины
		/// </summary>
		private Rigidbody2D _bodyCar;

		/// <summary>
		/// Размер машины
		/// </summary>
		public Vector2 Size;

		/// <summary>
		/// Скорость разгона
		/// </summary>
		public float AccelerationSpeed = 0.5f;

		/// <summary>
		/// Торможение колес
		/// </summary>
		public float BrakingTorque = 1.25f;

        public float PowerGas { get; set; }

        public float PowerBrake { get; set; }

		public WheelsBehavior Wheels;

		public SuspensionBehavior Suspension;

		public TransmissionBehavior Transmission;

		public EngineBehavior Engine;

		public FuelConsumptionBehavior FuelConsumption;

		/// <summary>
		/// Ускорение
		/// </summary>
		private float _acceleration;

		/// <summary>
		/// Направление.
		/// </summary>
		private float _direction;

		/// <summary>
		/// Описывает состояние торможения.
		/// </summary>
		private bool _isBraking;
		#endregion

		#region Events

		/// <summary>
		/// Инициализация машины
		/// </summary>
		private void Awake()
		{
			// Requires a direct child named "Body". Find returns null otherwise, and the chained
			// access then throws.
			_bodyCar = transform.Find("Body").gameObject.GetComponent<Rigidbody2D>();
		}

		/// <summary>
		/// Готовность работы машины
		/// </summary>
		private void Start()
		{
		    ApplySpecifications();
		}

	    /// <summary>
	    /// Transmission.Apply must have run before the first AdjustSpeed, which reads
	    /// DistributionTorque. Start guarantees this because it runs before the first Update.
	    /// </summary>
	    public void ApplySpecifications()
	    {
		    CarCharacteristic carCharacteristic = GlobalCarCharacteristics.GetCharacteristic(CarId);

			Wheels.Apply(carCharacteristic);
			Engine.Apply(carCharacteristic);
			Transmission.Apply(carCharacteristic);
			Suspension.Apply(carCharacteristic);
			FuelConsumption.Apply(carCharacteristic);
	    }

		/// <summary>
		/// Машина в воздухе.
		/// </summary>
		public bool IsFly
		{
			get
			{
				// True when no wheel collider touches any layer. With an empty wheel array, All
				// returns true.
				return Wheels.ColliderWheels.All(wheel => !wheel.IsTouchingLayers());
			}
		}

		/// <summary>
		/// Округление до определенного числа.
		/// </summary>
		/// <param name="value">округляемое значение</param>
		/// <param name="to">до какого знака округлить</param>
		/// <returns>Округленное значение</returns>
		private float Round(float value, float to)
		{
			// Truncates toward zero rather than rounding: 1.237 with to = 100 gives (int)123.7 =
			// 123, so 1.23; -1.237 gives -1.23.
			return (int)(value * to) / to;
		}
		#endregion

		/// <summary>
		/// Управление мощьностью газа, торможения.
		/// </summary>
		private void MovementControl()
		{
			// Gas counts negative and brake counts positive, so pressing both partly cancels: gas
			// 1 and brake 0.5 give power -0.5.
			float power = 0f;

			if (PowerGas > 0)
			{
				power -= (PowerGas);
			}

			if (PowerBrake > 0)
			{
				power += (PowerBrake);
			}

			// Below 0.01 in magnitude the input counts as released, and acceleration resets
			// straight to 0 instead of decaying.
			if (Math.Abs(power) < 0.01)
			{
				_acceleration = 0;
				_direction = 0;
			}

			else if (power > 0)
			{
				// Вперёд
				_acceleration = Math.Min(_acceleration + (power * AccelerationSpeed * Time.deltaTime), 1);
				_direction = -1;

			}

			else if (power < 0)
			{
				// Назад
				_acceleration = Math.Max(_acceleration + (power * AccelerationSpeed * Time.deltaTime), -1);
				// Gas drives acceleration toward -1 by power * AccelerationSpeed * deltaTime per
				// frame. With power -1, AccelerationSpeed 0.5 and deltaTime 0.02, it falls 0.01
				// per frame.
				_direction = 1;
			}
		}

		void Update()
		{
		    Velocity = Round(_bodyCar.velocity.x, 100f);
		    MovementControl();

		    // Brakes when the chosen direction opposes the x velocity, as with direction 1 and
		    // velocity -0.5. At velocity 0 torque is applied instead.
		    if (_direction > 0 && Velocity < 0 || _direction < 0 && Velocity > 0)
		    {
		        Braking();
		    }
		    else
		    {
		        AdjustSpeed(_acceleration, Velocity);
		    }
		}


		/// <summary>
		/// Регулировка ускорения.
		/// </summary>
		/// <param name="acceleration">ускорение в данный момент</param>
		/// <param name="velocity">скорость</param>
		private void AdjustSpeed(float acceleration, float velocity)
		{
			// Undoes the rotation freeze that Braking set, once the wheels are allowed to turn
			// again.
			if (_isBraking)
			{
				_isBraking = false;
                foreach (Rigidbody2D wheel in Transmission.RigidbodyWheels)
				{
					wheel.constraints = RigidbodyConstraints2D.None;
				}
			}

			// Near-zero acceleration damps wheel spin by dividing angular velocity by
			// BrakingTorque every frame: 100 / 1.25 = 80.
			if (Math.Abs(acceleration) < 0.1f)
			{
                foreach (Rigidbody2D wheel in Transmission.RigidbodyWheels)
				{
					wheel.angularVelocity /= BrakingTorque;
				}
			}
			else if (Math.Abs(velocity) < Engine.FullSpeed)
			{
                // Torque is added only while speed is below Engine.FullSpeed. DistributionTorque
                // must have an entry for every wheel body.
                for (var i = 0; i < Transmission.RigidbodyWheels.Length; i++)
                {
                    float torque = Transmission.DistributionTorque[i];
                    // SmoothStep eases from 0 to this wheel's full share, MotorTorque * share *
                    // deltaTime, by |acceleration|. The sign of acceleration sets the spin
                    // direction. Acceleration 0.5 gives exactly half the share.
                    var motor = Math.Sign(acceleration) * Mathf.SmoothStep(0, Engine.MotorTorque * torque * Time.deltaTime, Math.Abs(acceleration));
                    Transmission.RigidbodyWheels[i].AddTorque(motor);
                }
			}
		}

		/// <summary>
		/// Торможение.
		/// </summary>
		private void Braking()
		{
			// This flag lets the next AdjustSpeed call unfreeze the wheels.
			_isBraking = true;
			foreach (var wheel in Transmission.RigidbodyWheels)
			{
				wheel.constraints = RigidbodyConstraints2D.FreezeRotation;
			}
		}

	    public GameObject Body
	    {
	        get { return _bodyCar.gameObject; }
	    }
	}
}
