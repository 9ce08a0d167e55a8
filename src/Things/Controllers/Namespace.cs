// Things.Controllers is imported by DropContainerManager, which uses nothing from it; the items'
// logic lives in Things.Models and Containers. The declaration keeps the import valid.
namespace Things.Controllers
{
}
