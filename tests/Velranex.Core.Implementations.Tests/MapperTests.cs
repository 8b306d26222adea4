using System.Collections.Generic;
using System.Linq;
using Velranex.Core.Dtos.Base;
using Velranex.Core.Dtos.General;
using Velranex.Core.Models.Bases;
using Velranex.Core.Models.General;
using Velranex.Core.Shared.General;
using Xunit;

namespace Velranex.Core.Implementations.Tests
{
    public class MapperTests
    {
        [Fact]
        public void BackendResultResponseOfCountiesMapsToResultOfCountyModels()
        {
            var response = new BackendResultResponse<List<CountyResponse>>()
            {
                Result = ApiResponseResult.OK,
                Data = new() { new CountyResponse { EntryId = 1, Name = "Baranya" }, new CountyResponse { EntryId = 2, Name = "Pest" } }
            };

            var result = TestApp.Mapper.Map<BackendResult<List<County>>>(response);

            Assert.True(result.IsSuccessful);
            Assert.Equal(new[] { (1, "Baranya"), (2, "Pest") }, result.Data.Select(x => (x.EntryId, x.Name)));
        }
    }
}
