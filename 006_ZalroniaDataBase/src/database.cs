using Zalronia.DataBase;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq.Expressions;

namespace Zalronia.DataBase
{
}
