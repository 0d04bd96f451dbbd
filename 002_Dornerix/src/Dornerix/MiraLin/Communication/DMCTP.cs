namespace Dornerix.MiraLin.Communication
{
}
