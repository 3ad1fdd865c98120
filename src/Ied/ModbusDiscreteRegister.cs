using System;

namespace Ied
{
	/// <summary>
	/// Класс, описывающий дискретный сигнал в терминах Modbus-протокола.
	/// </summary>
	public class ModbusDiscreteRegister
	{
		/// <summary>
		/// Получает объект, описывающий пустой дискретный сигнал.
		/// </summary>
    public static readonly ModbusDiscreteRegister Empty =
      new ModbusDiscreteRegister(5, DiscreteType.None, -1);

    /// <summary>
    /// Ids are not in signal order: outputs 7 and 8 use ids 8 and 9, below outputs 1 to 6 at 10 to
    /// 15.
    /// </summary>
    private static readonly ModbusDiscreteRegister[] registers =
    {
      Empty,
      new ModbusDiscreteRegister(0, DiscreteType.Input, 1),
			new ModbusDiscreteRegister(1, DiscreteType.Input, 2),
			new ModbusDiscreteRegister(2, DiscreteType.Input, 3),
			new ModbusDiscreteRegister(3, DiscreteType.Input, 4),
			new ModbusDiscreteRegister(4, DiscreteType.Input, 5),
			new ModbusDiscreteRegister(10, DiscreteType.Output, 1),
			new ModbusDiscreteRegister(11, DiscreteType.Output, 2),
			new ModbusDiscreteRegister(12, DiscreteType.Output, 3),
			new ModbusDiscreteRegister(13, DiscreteType.Output, 4),
			new ModbusDiscreteRegister(14, DiscreteType.Output, 5),
			new ModbusDiscreteRegister(15, DiscreteType.Output, 6),
			new ModbusDiscreteRegister(8, DiscreteType.Output, 7),
			new ModbusDiscreteRegister(9, DiscreteType.Output, 8)
    };
		
		/// <summary>
		/// Получает тип дискретного сигнала.
		/// </summary>
		public DiscreteType DiscreteType { get; private set; }
		
		/// <summary>
		/// Получает номер дискретного сигнала в рамках его категории.
		/// </summary>
		public int Number { get; private set; }
		
		/// <summary>
		/// Получает идентификатор регистра памяти контроллера ЭНИП-2, в котором хранятся
		/// данные о дискретных сигналах определенного типа и номера.
		/// </summary>
    public ushort Id { get; private set; }
		
		internal ModbusDiscreteRegister(ushort id, DiscreteType discreteType, int number)
		{
			DiscreteType = discreteType;
			Number = number;
			Id = id;
		}
		
		/// <summary>
		/// Возвращает краткое имя, соответствующее типу и номеру дискретного сигнала.
		/// </summary>
		public override string ToString()
		{
			switch (DiscreteType)
			{
				case DiscreteType.Input:
          if (Number == 4)
            return "ЭНМВ - ТУ Вкл.";
          if (Number == 5)
            return "ЭНМВ - ТУ Откл.";
          return "ТУ" + Number;
          
				case DiscreteType.Output:
          return "ТС" + Number;
			}
			
			return "(пусто)";
		}

    /// <summary>
    /// Compares by Id only, while Equals and GetHashCode keep reference identity, so == and Equals
    /// can disagree for distinct objects with one Id.
    /// </summary>
    public static bool operator ==(ModbusDiscreteRegister d1,
      ModbusDiscreteRegister d2)
    {
      if ((object)d1 == null)
        return (object)d2 == null;
      if ((object)d2 == null)
        return false;

      return d1.Id == d2.Id;
    }
    
    public static bool operator !=(ModbusDiscreteRegister d1,
      ModbusDiscreteRegister d2)
    {
      if ((object)d1 == null)
        return (object)d2 != null;

      if ((object)d2 == null)
        return true;
      
      return !(d1.Id == d2.Id);
    }
    
    public override bool Equals(object obj)
    {
      return base.Equals(obj);
    }
    
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
    
    /// <summary>
    /// Returns the first table entry with a matching Id, or null for an Id not in the table.
    /// </summary>
    public static ModbusDiscreteRegister GetById(ushort id)
    {
      foreach (ModbusDiscreteRegister d in registers)
        if (d.Id == id)
          return d;
      return null;
    }
	} // ModbusDiscreteRegister
}
