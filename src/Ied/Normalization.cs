using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ied
{
	/// <summary>
	/// Объект, описывающий нормализацию величин, используемую при настройке ЭНИП-2.
	/// </summary>
	public class Normalization
	{
		/// <summary>
		/// Получает фiзический смысл величины.
		/// </summary>
		public PhysicalMeaning PhysicalMeaning { get; private set; }
		
		/// <summary>
		/// Получает множитель для дробной части нормализованной величины.
		/// </summary>
		public float Multiplier { get; private set; }
		
		/// <summary>
		/// Получает делитель для дробной части нормализованной величины.
		/// </summary>
		public ushort Divider { get; private set; }
		
		/// <summary>
		/// Создает новый экземпляр класса.
		/// </summary>
		/// <param name="physicalMeaning">Фiзический смысл величины.</param>
		/// <param name="multiplier">Множитель для дробной части нормализованной
		/// величины.</param>
		public Normalization(PhysicalMeaning physicalMeaning, float multiplier)
		{
			PhysicalMeaning = physicalMeaning;
			Multiplier = multiplier;
			// Rounds the reciprocal, which float division may leave just below an integer (999.99994
			// for 0.001); multipliers of 2 and above give 0.
			Divider = (ushort)System.Math.Round(1 / multiplier);
		}
		
		/// <summary>
		/// Создает новый экземпляр класса.
		/// </summary>
		/// <param name="physicalMeaning">Фiзический смысл величины.</param>
		/// <param name="divider">Делитель для дробной части нормализованной
		/// величины.</param>
		public Normalization(PhysicalMeaning physicalMeaning, ushort divider)
		{
			PhysicalMeaning = physicalMeaning;
			Divider = divider;
			// A divider of 0 gives an infinite multiplier rather than an exception.
			Multiplier = 1f / (float)divider;
		}
		
		/// <summary>
		/// Получает объект, описывающий нормализацию частоты. 
		/// </summary>
    public static Normalization Frequency { get; private set; }
    
		/// <summary>
		/// Получает объект, описывающий нормализацию тока. 
		/// </summary>
    public static Normalization Current { get; private set; }

		/// <summary>
		/// Получает объект, описывающий нормализацию напряжения. 
		/// </summary>
    public static Normalization Voltage { get; private set; }

		/// <summary>
		/// Получает объект, описывающий нормализацию полной мощности. 
		/// </summary>
    public static Normalization Power { get; private set; }

		/// <summary>
		/// Получает объект, описывающий нормализацию активной мощности. 
		/// </summary>
    public static Normalization ActivePower { get; private set; }
		
		/// <summary>
		/// Получает объект, описывающий нормализацию реактивной мощности. 
		/// </summary>
    public static Normalization ReactivePower { get; private set; }
    
		/// <summary>
		/// Получает объект, описывающий нормализацию полной мощности сети. 
		/// </summary>
    public static Normalization TotalPower { get; private set; }
    
		/// <summary>
		/// Получает объект, описывающий нормализацию температуры. 
		/// </summary>
    public static Normalization Temperature { get; private set; }
    
		/// <summary>
		/// Получает объект, описывающий нормализацию косинуса. 
		/// </summary>
    public static Normalization Cosine { get; private set; }
    
		/// <summary>
		/// Получает объект, описывающий нормализацию дискретных сигналов. 
		/// </summary>
    public static Normalization Discrete { get; private set; }
    
		/// <summary>
		/// Получает объект, описывающий нормализацию энергии. 
		/// </summary>
    public static Normalization Energy { get; private set; }
    
		/// <summary>
		/// Получает объект, описывающий нормализацию активной энергии. 
		/// </summary>
    public static Normalization ActiveEnergy { get; private set; }
    
		/// <summary>
		/// Получает объект, описывающий нормализацию реактивной энергии. 
		/// </summary>
    public static Normalization ReactiveEnergy { get; private set; }
    
		/// <summary>
		/// Получает объект, описывающий нормализацию суммарной энергии сети. 
		/// </summary>
    public static Normalization TotalEnergy { get; private set; }

		/// <summary>
		/// Получает список объектов, описывающих различные аппаратные нормализации, принятые
		/// в настройках ЭНИП-2.
		/// </summary>
    public static ReadOnlyCollection<Normalization> Coefficients { get; private set; }

    /// <summary>
    /// Coefficients lists the same instances as the properties, so both refer to the same objects.
    /// </summary>
    static Normalization()
    {
      Frequency = new Normalization(PhysicalMeaning.Frequency, 0.001f);
      Current = new Normalization(PhysicalMeaning.Current, 0.001f);
      Voltage = new Normalization(PhysicalMeaning.Voltage, 0.01f);
      Power = new Normalization(PhysicalMeaning.Power, 0.1f);
      ActivePower = new Normalization(PhysicalMeaning.ActivePower, 0.1f);
			ReactivePower = new Normalization(PhysicalMeaning.ReactivePower, 0.1f);
			TotalPower = new Normalization(PhysicalMeaning.TotalPower, 0.1f);
			Temperature = new Normalization(PhysicalMeaning.Temperature, 0.01f);
			Cosine = new Normalization(PhysicalMeaning.Cosine, 0.001f);
			Discrete = new Normalization(PhysicalMeaning.Discrete, 1f);
			Energy = new Normalization(PhysicalMeaning.Energy, 0.1f);
			ActiveEnergy = new Normalization(PhysicalMeaning.ActiveEnergy, 0.1f);
			ReactiveEnergy = new Normalization(PhysicalMeaning.ReactiveEnergy, 0.1f);
			TotalEnergy = new Normalization(PhysicalMeaning.TotalEnergy, 0.1f);
      // List order is fixed; callers may rely on the index of each entry.
      Coefficients = new ReadOnlyCollection<Normalization>(new List<Normalization>()
      {
        Frequency, Current, Voltage, Power, ActivePower, ReactivePower,
        TotalPower, Temperature, Cosine, Discrete, Energy, ActiveEnergy,
        ReactiveEnergy, TotalEnergy
      });
    } // static
  } // Normalization
}
