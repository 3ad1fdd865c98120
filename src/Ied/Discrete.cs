using System;

namespace Ied
{
	/// <summary>
	/// Специализированный объект, описывающий дискретный сигнал.
	/// </summary>
	public class Discrete : Quantity
	{
		/// <summary>
		/// Получает категорию дискретной величины.
		/// </summary>
		public DiscreteType Type { get; private set; }
		
		/// <summary>
		/// Получает номер дискретной величины в рамках категории.
		/// </summary>
		public int Number { get; private set; }
		
		/// <summary>
		/// Получает краткое имя, присваиваемое дискретной величине.
		/// </summary>
		public string Name
		{
			get
			{
				switch (Type)
				{
					case DiscreteType.Input:
            // Inputs 4 and 5 have fixed names; all other inputs are numbered ТУ.
            if (Number == 4)
              return "ЭНМВ - ТУ Вкл.";
            if (Number == 5)
              return "ЭНМВ - ТУ Откл.";
            return "ТУ" + Number;
          
					case DiscreteType.Output:
            return "ТС" + Number;
				}
				
				// Returned for DiscreteType values other than Input and Output.
				return "(пусто)";
			}
		}
		
		/// <summary>
		/// Создает новый экземпляр класса.
		/// </summary>
		/// <param name="type">Категория дискретной величины.</param>
		/// <param name="number">Номер дискретной величины в рамках категории.</param>
		public Discrete(DiscreteType type, int number)
			: base(QuantityDefinition.Discrete)
		{
      Type = type;
			Number = number;
		}
		
		/// <summary>
		/// Возвращает краткое имя, присваиваемое дискретной величине.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	} // Discrete
}
