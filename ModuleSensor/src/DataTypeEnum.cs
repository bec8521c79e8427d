namespace DataTypeEnum
{
    public class TypeEnum
    {
        /// <summary>
        /// 模块类型
        /// </summary>
        public enum ModelType
        {
            /// <summary>
            /// 传感器
            /// </summary>
            Sensor
        }
    }
}
