/*
 * Base for packets: subclasses supply a byte Code, and both Name and ToString use the runtime type
 * name, as in "3 : TypeName".
 */
namespace DalleRix
{
    public abstract class PacketBase
    {
        public string Name
        {
            get { return GetType().Name; }
        }

        public abstract byte Code { get; }

        public override string ToString()
        {
            return string.Format("{0} : {1}", Code, GetType().Name);
        }
    }
}
