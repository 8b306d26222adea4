using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using AutoMapper.Extensions.ExpressionMapping;
using Velranex.Core.Dtos.Base;
using Velranex.Core.Dtos.General;
using Velranex.Core.Implementations.Helpers;
using Velranex.Core.Models.Bases;
using Velranex.Core.Models.General;
using Velranex.Core.Shared.General;
using Xunit;

namespace Velranex.Core.Implementations.Tests
{
    public class MapperTests
    {
        private readonly IMapper mapper = new MapperConfiguration(cfg =>
        {
            cfg.AddExpressionMapping();
            cfg.AddProfile<CoreMapperDefinitions>();
        }).CreateMapper();

        [Fact]
        public void BackendResultResponseOfCountiesMapsToResultOfCountyModels()
        {
            var response = new BackendResultResponse<List<CountyResponse>>()
            {
                Result = ApiResponseResult.OK,
                Data = new() { new CountyResponse { EntryId = 1, Name = "Baranya" }, new CountyResponse { EntryId = 2, Name = "Pest" } }
            };

            var result = mapper.Map<BackendResult<List<County>>>(response);

            Assert.True(result.IsSuccessful);
            Assert.Equal(new[] { (1, "Baranya"), (2, "Pest") }, result.Data.Select(x => (x.EntryId, x.Name)));
        }
    }
}
