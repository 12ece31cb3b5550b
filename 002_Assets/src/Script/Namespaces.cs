namespace LitJson
{
}

namespace Net
{
}

namespace MP
{
}
